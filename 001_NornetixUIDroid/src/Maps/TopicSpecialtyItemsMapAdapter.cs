using Nornetix.Core.Presentation.Topics;

namespace Nornetix.UI.Droid.Maps
{
    /// <summary>
    /// The topic map of a specialty: the specialty items map over a SpecialtyTopicMapViewModel.
    /// </summary>
    public class TopicSpecialtyItemsMapAdapter : SpecialtyItemsMapAdapter
    {
        public TopicSpecialtyItemsMapAdapter(SpecialtyTopicMapViewModel model, Options options) : base(model, options)
        {
        }
    }
}
