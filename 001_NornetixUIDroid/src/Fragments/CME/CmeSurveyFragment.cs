using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.Presentation.Groups;
using Nornetix.UI.Droid.Adapters.CME;

namespace Nornetix.UI.Droid.Fragments.CME
{
    /// <summary>
    /// One page of the CME survey: the question at the given position and its answer choices; a
    /// tap on a choice writes it to the view model's draft answers.
    /// </summary>
    public class CmeSurveyFragment : BaseFragment
    {
        private readonly CmeSurveyViewModel viewModel;
        private readonly int position;
        private CmeSurveyAnswerAdapter answersAdapter;

        public CmeSurveyFragment(CmeSurveyViewModel viewModel, int position)
        {
            this.viewModel = viewModel;
            this.position = position;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_cme_survey_question, container, false);

            view.FindViewById<TextView>(Resource.Id.cme_survey_question).Text = viewModel[position].Question;

            var answers = view.FindViewById<ListView>(Resource.Id.cme_survey_answers);
            answersAdapter = new CmeSurveyAnswerAdapter(viewModel, position, Activity);
            answers.Adapter = answersAdapter;
            answers.ItemClick += Answers_ItemClick;

            return view;
        }

        /// <summary>
        /// The choices are radio rows, so a tap toggles a choice of an Option or List question;
        /// for a single choice the view model drops the earlier one.
        /// </summary>
        private void Answers_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (viewModel[position].QuestionType == CmeSurveyQuestionType.Values)
            {
                return;
            }

            var selected = viewModel[position, e.Position] == bool.TrueString;
            viewModel[position, e.Position] = (!selected).ToString();
            answersAdapter.NotifyDataSetChanged();
        }
    }
}
