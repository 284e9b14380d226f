using Android.Content;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;

public static class LinearLayoutExtensions
{
    /// <summary>
    /// Builds a spacer that is dp square; with no context it falls back to whatever SelfOrCurrent
    /// yields for null.
    /// </summary>
    public static SpaceView OfSpace(this DevicePoint dp, Context? context = null) => new(context.SelfOrCurrent())
    {
        PredefinedHeight = dp
    };
}
