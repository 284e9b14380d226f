using Android.Views;

namespace Nornetix.UI.Droid.Adapters
{
    /// <summary>
    /// One section of an expandable details list: its title and icon, and the rows it shows when
    /// expanded.
    /// </summary>
    public interface IExpandableSectionAdapter
    {
        string SectionName { get; }

        int IconResourceId { get; }

        int ChildrenCount { get; }

        View ReuseView(View convertedView, int childPosition, ViewGroup parent);
    }
}
