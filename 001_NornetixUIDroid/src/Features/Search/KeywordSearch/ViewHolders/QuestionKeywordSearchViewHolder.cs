/*
 * Shows a question search hit. The header carries the question id and topic title, and the body
 * shows the question text, one inflated row per answer option, and the question's images through
 * ShowImages. The answer rows are rebuilt on every bind.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Common;
using System.Linq;
using UITheme = Nornetix.Core.Presentation.Common.UITheme;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.ViewHolders
{
    public class QuestionKeywordSearchViewHolder : BaseKeywordSearchViewHolder
    {
        private TextView _questionText;
        private LinearLayout _answerListView;

        public QuestionKeywordSearchViewHolder(Android.Content.Context context)
        {
            _context = context;
        }

        public override void Initialize(View view)
        {
            base.Initialize(view);

            _mainView = view.FindViewById<LinearLayout>(Resource.Id.Question);
            _questionText = view.FindViewById<TextView>(Resource.Id.Question_Text);
            _answerListView = view.FindViewById<LinearLayout>(Resource.Id.Answers_List_View);
        }

        public override bool IsThisIsCurrentModel(KeywordSearchHit model)
        {
            return _currentModel == model;
        }

        public override void UpdateHeader()
        {
            var model = _currentModel;

            // For example, Identifier 42 with topic title "Anatomy" gives "QID 42: Anatomy".
            _headerTitle.Text = $"QID {model.QuestionHit.Identifier}: {model.QuestionHit.Topic.Title}";
            _headerIcon.SetImageResource(Resource.Drawable.question_icon);

            // Without a Speciality, the header background is left as it was.
            if (model.QuestionHit.Speciality != null)
            {
                var color = Color.ParseColor(UITheme.ColorSchema.Current.GetSpecialtyColor(model.QuestionHit.Speciality?.Id));
                _headerView.SetBackgroundColor(color);
            }
        }

        public override void UpdateData(KeywordSearchHit model)
        {
            base.UpdateData(model);
            
            _mainView.Visibility = ViewStates.Visible;
            _questionText.Text = model.QuestionHit.Body.QuestionText;
            // Clearing first stops a recycled card from keeping the previous question's options
            // alongside the new ones.
            _answerListView.RemoveAllViews();

            var answerOptions = model.QuestionHit.Body.AnswerOptions.ToArray();

            for (int i = 0; i < answerOptions.Length; i++)
            {
                // Inflating with a null root drops the layout attributes of the row's root
                // element, so AddView gives the row the LinearLayout's default layout parameters.
                var view = LayoutInflater.From(_context).Inflate(Resource.Layout.keyword_question_answer_variant, null, false);
                var optionTextLabel = view.FindViewById<TextView>(Resource.Id.Option_Text);
                var optionNumberLabel = view.FindViewById<Button>(Resource.Id.Option_Number);

                optionTextLabel.Text = answerOptions[i].OptionText;
                optionNumberLabel.Text = answerOptions[i].OptionNumber.ToString();

                _answerListView.AddView(view);
            }

            // Only each image's Link is passed on.
            ShowImages(model.QuestionHit.Body.Images.Select(x => x.Link).ToList());
        }
    }
}
