using Android.Views;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
    /// <summary>
    /// A study plan row that shows its own separator line.
    /// </summary>
    public interface IDecoratedItem
    {
        View Separator { get; }
    }
}
