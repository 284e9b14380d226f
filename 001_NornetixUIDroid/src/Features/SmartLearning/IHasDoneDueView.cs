using Android.Views;

namespace Nornetix.UI.Droid.Features.SmartLearning
{
    /// <summary>
    /// Implemented by screens that show done and due counts.
    /// </summary>
    public interface IHasDoneDueView
    {
        DoneDueView DoneDueCounts { get; set; }
        ViewGroup GetRootView();
    }
}
