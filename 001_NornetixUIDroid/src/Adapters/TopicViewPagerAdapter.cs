/*
 * Gives one TopicFragment per entry of the view model's topic bundle and builds each fragment's
 * parameters from the model.
 */
using AndroidX.Fragment.App;
using Java.Lang;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Topics;
using Nornetix.UI.Droid.Fragments.Topics;

namespace Nornetix.UI.Droid.Adapters
{
    public class TopicViewPagerAdapter : FragmentStatePagerAdapter
    {
        private readonly TopicsBundleViewModel model;

        public TopicViewPagerAdapter(FragmentManager fragmentManager, TopicsBundleViewModel model)
            : base(fragmentManager)
        {
            this.model = model;
        }

        public override int Count => model.Bundle.Count;

        public override Fragment GetItem(int position)
        {
            var topicBundle = model.Bundle[position];
            // The page whose bundle entry matches the topic the model opened with gets the initial
            // parameters; every other page gets parameters for its position.
            return TopicFragment.New(model.Topic.Id == topicBundle.Id ? model.GetIntialTopicParameters() : model.GetTopicParameters(position));
        }
    }
}
