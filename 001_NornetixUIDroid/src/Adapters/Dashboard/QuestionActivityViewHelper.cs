/*
 * Wraps a question card's header views, which are found once in the constructor. UpdateData writes
 * the question's topic title and sets the question icon, which is loaded once and reused for every
 * update.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Nornetix.Core.BusinessLogic.Activity;

namespace Nornetix.UI.Droid.Adapters.Dashboard
{
    /// <summary>
    /// Fills the shared header for question cards with the question's topic and a question icon.
    /// </summary>
    public class QuestionActivityViewHelper
    {
        private readonly TextView topicNameView;
        private readonly ImageView topicIconView;
        private readonly Drawable questionIcon;

        public QuestionActivityViewHelper(View view)
        {
            // MainView is the header layout itself, exposed so the card can reach it.
            MainView = view.FindViewById<LinearLayout>(Resource.Id.questionActivityLayout);
            topicNameView = view.FindViewById<TextView>(Resource.Id.topicNameView);
            topicIconView = view.FindViewById<ImageView>(Resource.Id.topicIconView);
            questionIcon = ContextCompat.GetDrawable(view.Context, Resource.Drawable.Search_Icon_Question);
        }

        public LinearLayout MainView { get; }

        public void UpdateData(ActivityItem model)
        {
            // A question with no topic gives a null title instead of throwing.
            topicNameView.Text = model.Question.Topic?.Title;
            topicIconView.SetImageDrawable(questionIcon);
        }
    }
}
