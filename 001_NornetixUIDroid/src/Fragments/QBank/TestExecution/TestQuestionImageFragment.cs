/*
 * Inflates the same media layout MediaFragment uses, with no parent, media loading or saved state.
 */
using Android.OS;
using Android.Views;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Fragments.QBank.TestExecution
{
    public class TestQuestionImageFragment : BaseFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.activity_question_media, null);
        }
    }
}
