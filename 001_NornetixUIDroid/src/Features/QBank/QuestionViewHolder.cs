using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.QBank.Questions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.UI.Droid.Features.QBank
{
    /// <summary>
    /// Shows a question of fragment_question: its text, one radio button per answer option, the
    /// button that opens the explanation once a response is available, and the explanation.
    /// </summary>
    public class QuestionViewHolder
    {
        private readonly TextView errorLabel;
        private readonly TextView textLabel;
        private readonly LinearLayout answers;
        private readonly Button responseButton;
        private readonly TextView discussionLabel;
        private QuestionViewModel model;

        public QuestionViewHolder(View itemView)
        {
            errorLabel = itemView.FindViewById<TextView>(Resource.Id.question_error);
            textLabel = itemView.FindViewById<TextView>(Resource.Id.question_text);
            answers = itemView.FindViewById<LinearLayout>(Resource.Id.question_answers);
            responseButton = itemView.FindViewById<Button>(Resource.Id.button_response);
            discussionLabel = itemView.FindViewById<TextView>(Resource.Id.question_discussion);
        }

        /// <summary>
        /// The question, the answer, the response state and the error are followed while scope
        /// lives. The answer containers must exist, so a test question is bound once its test is
        /// loaded.
        /// </summary>
        public void Bind(QuestionViewModel model, CompositeDisposable scope)
        {
            this.model = model;

            Observable.FromEventPattern(h => responseButton.Click += h, h => responseButton.Click -= h)
                .Subscribe(_ => model.ToggleResponse())
                .InScopeOf(scope);

            model.ObserveProperty(m => m.Question)
                .Subscribe(_ =>
                {
                    // A question denied to the user carries only the error status.
                    ShowError(model.Question?.Body?.ErrorStatus);
                    Update();
                })
                .InScopeOf(scope);
            model.SelectedAnswer.ObserveProperty(m => m.Value, false).Subscribe(_ => Update()).InScopeOf(scope);
            model.ResponseAvailable.ObserveProperty(m => m.Value, false).Subscribe(_ => Update()).InScopeOf(scope);
            model.ResponseExpanded.ObserveProperty(m => m.Value, false).Subscribe(_ => Update()).InScopeOf(scope);
        }

        public void ShowError(string error)
        {
            errorLabel.Text = error;
            errorLabel.Visibility = string.IsNullOrEmpty(error) ? ViewStates.Gone : ViewStates.Visible;
        }

        private void Update()
        {
            var question = model.Question;
            var expanded = model.ResponseExpanded.Value;

            textLabel.Text = question?.Body?.QuestionText;

            answers.RemoveAllViews();
            foreach (var (option, index) in (question?.Body?.AnswerOptions).SelfOrEmpty().Select((o, i) => (o, i)))
            {
                var number = option.OptionNumber;
                // With the explanation open, the correct option is marked.
                var mark = expanded && question.Answer == number ? " \u2713" : string.Empty;
                var button = new RadioButton(answers.Context)
                {
                    Text = $"{(char)('A' + index)}. {option.OptionText}{mark}",
                    Checked = model.SelectedAnswer.Value == number,
                    Enabled = !model.ReadOnly
                };
                button.Click += (sender, e) => model.SelectedAnswer.Set(number);
                answers.AddView(button);
            }

            responseButton.Visibility = question != null && model.ResponseAvailable.Value ? ViewStates.Visible : ViewStates.Gone;
            responseButton.Text = expanded ? "HIDE EXPLANATION" : "SHOW EXPLANATION";

            discussionLabel.Text = question?.Discussion;
            discussionLabel.Visibility = expanded ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
