/*
 * Topic comments popup that adds nothing beyond the fragment-hosted comments popup it inherits
 * except a parameterless constructor.
 */
using Android.OS;
using Android.Views;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Comments;

namespace Nornetix.UI.Droid.Fragments.Topics
{
    public class TopicCommentsFragment : FragmentHostedCommentsPopup
    {
        public TopicCommentsFragment()
        {
        }
    }
}
