using Nornetix.Core.Presentation.Topics;
using Nornetix.UI.Droid.Maps;

namespace Nornetix.UI.Droid.Fragments.Topics;

[NavigatableFragment(typeof(SpecialtyTopicMapViewModel))]
public class SpecialtyTopicFragment : SpecialtyItemsMapFragment<SpecialtyTopicMapViewModel>
{
    /// <summary>
    /// Only the adapter type and section icon differ from the shared specialty map screen.
    /// </summary>
    protected override SpecialtyItemsMapAdapter CreateAdapter(SpecialtyItemsMapAdapter.Options options) =>
        new TopicSpecialtyItemsMapAdapter(ViewModel, options);

    protected override int SectionIcon => Resource.Drawable.Ic_SpecialtyTopic;
}
