using System.Net;
using System.Text.RegularExpressions;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Settings;
using Nornetix.Core.Presentation.Topics;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Fragments.Topics
{
    /// <summary>
    /// A flash card made from a topic's bullet: the bullet's section and name, the question
    /// (prefilled with the bullet's name) and the bullet as the answer; Save, enabled while the
    /// question passes its rules, sends the card and closes the screen, Cancel closes it.
    /// </summary>
    [NavigatableFragment(typeof(CreateTopicFlashCardViewModel))]
    public class CreateTopicFlashCardFragment : BaseViewModelFragment2<CreateTopicFlashCardViewModel>, INavigationItemHost
    {
        private TextView section;
        private EditText question;
        private TextView answer;
        private Button cancel;
        private Button save;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_create_topic_flash_card, container, false);
            section = view.FindViewById<TextView>(Resource.Id.flash_card_section);
            question = view.FindViewById<EditText>(Resource.Id.flash_card_question);
            answer = view.FindViewById<TextView>(Resource.Id.flash_card_answer);
            cancel = view.FindViewById<Button>(Resource.Id.flash_card_cancel);
            save = view.FindViewById<Button>(Resource.Id.flash_card_save);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The screen is presented in its own activity, so closing the modal finishes it.
            ViewModel.ModalHandle = new ActionModalHandle(_ => Activity?.Finish());
            // The card's question comes from the field; the view model fills in the rest.
            ViewModel.PrapareNewCardData = () => ViewModel.SaveNewCard.Execute(new TopicCard());

            NavigationItem.Title = ViewModel.TopicLink?.Title;
            section.Text = string.IsNullOrEmpty(ViewModel.SectionName) ? ViewModel.BulletName : $"{ViewModel.SectionName} / {ViewModel.BulletName}";
            // The bullet is shown as its text, without its markup.
            answer.Text = WebUtility.HtmlDecode(Regex.Replace(ViewModel.BulletHtml ?? string.Empty, "<[^>]+>", string.Empty));
            question.Text = ViewModel.Question.CurrentValue;
            question.TextChanged += (sender, e) =>
            {
                ViewModel.Question.Set(question.Text);
                ShowSave();
            };

            cancel.Text = ViewModel.CancelButton.Title;
            save.Text = ViewModel.SaveButton.Title;
            cancel.Click += (sender, e) => ViewModel.CancelButton.Operation.ExecuteIfNotRunning();
            save.Click += (sender, e) => ViewModel.SaveButton.Operation.ExecuteIfNotRunning();

            // Save is enabled while no save runs and the question passes its rules (required, two characters at least).
            void ShowSave() => save.Enabled = !ViewModel.IsBusy && !ViewModel.Question.CurrentIsInvalid;
            Bindings.Add(this.SetBinding(() => ViewModel.IsBusy)
                .WhenSourceChanges(ShowSave));
        }
    }
}
