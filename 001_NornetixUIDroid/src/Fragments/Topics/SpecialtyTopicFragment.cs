/*
 * Builds the specialty topic map screen on top of SpecialtyItemsMapFragment. It supplies a
 * topic-specific adapter and section icon, then wraps the base view in a vertical layout. A button
 * above the map runs the view model's ShowHighYieldDashboard command.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Topics;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Maps;

namespace Nornetix.UI.Droid.Fragments.Topics;

[NavigatableFragment(typeof(SpecialtyTopicMapViewModel))]
public class SpecialtyTopicFragment : SpecialtyItemsMapFragment<SpecialtyTopicMapViewModel>
{
    protected override SpecialtyItemsMapAdapter CreateAdapter(SpecialtyItemsMapAdapter.Options options) =>
        new TopicSpecialtyItemsMapAdapter(ViewModel, options);

    protected override int SectionIcon => Resource.Drawable.Ic_SpecialtyTopic;

    /// <summary>
    /// The map has the specialty's high-yield topics above it.
    /// </summary>
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // A vertical LinearLayout stacks its children in the order they are added, so the button
        // added first sits above the map.
        var layout = new LinearLayout(Context) { Orientation = Orientation.Vertical };
        var highYield = new Button(Context) { Text = Localizer.Localize("HighYieldTopics") };
        highYield.SetCommandEx(ViewModel.ShowHighYieldDashboard);
        layout.AddView(highYield);
        // The base view is inflated against the original container but is attached to this layout,
        // which is the view returned to the host.
        layout.AddView(base.OnCreateView(inflater, container, savedInstanceState));
        return layout;
    }
}
