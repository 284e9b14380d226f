/*
 * Holds a section header's title view, found once in the constructor, and sets its text on each
 * Update call.
 */
using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Adapters.TechniqueGuide;

public class TechGuideHeaderViewHolder : Java.Lang.Object
{
    private readonly TextView headerTitle;

    public TechGuideHeaderViewHolder(View itemView)
    {
        headerTitle = itemView.FindViewById<TextView>(Resource.Id.temp);
    }

    public void Update(string title)
    {
        headerTitle.Text = title;
    }
}
