using Android.Widget;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// A view showing its title text in Content.
/// </summary>
public interface IWithContent
{
    TextView Content { get; }
}
