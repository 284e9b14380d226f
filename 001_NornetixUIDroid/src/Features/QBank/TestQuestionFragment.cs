using Android.OS;
using Android.Views;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.QBank
{
    /// <summary>
    /// One question page of a test run; its view model is the run's question at the page's
    /// position, taken from the parent fragment that shows the run.
    /// </summary>
    public class TestQuestionFragment : BaseViewModelFragment<TestQuestionViewModel>
    {
        private const string PositionKey = "position";

        /// <summary>
        /// The position travels in the arguments, so it survives the fragment's recreation.
        /// </summary>
        public static TestQuestionFragment Create(int position)
        {
            var fragment = new TestQuestionFragment();
            var arguments = new Bundle();
            arguments.PutInt(PositionKey, position);
            fragment.Arguments = arguments;
            return fragment;
        }

        public int Position => Arguments?.GetInt(PositionKey) ?? 0;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ViewModel = (ParentFragment as IViewModelHost<TestRunViewModel>)?.ViewModel.QuestionAt(Position);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_question, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            new QuestionViewHolder(view).Bind(ViewModel, ViewScope);
        }
    }
}
