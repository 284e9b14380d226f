using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.Models;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.Notes;
using Nornetix.Core.Presentation.QBank.Questions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Adapters.QBank.TestExecution;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Controls.Notes;
using Nornetix.UI.Droid.Controls.ProgressIndicator;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.QBank.TestExecution.ViewHolders;

namespace Nornetix.UI.Droid.Features.QBank
{
    /// <summary>
    /// Shows a question of fragment_question: its text, one radio button per answer option (each
    /// with its Eliminate button; an eliminated option cannot be chosen), the
    /// button that opens the explanation once a response is available, and the explanation.
    /// Given the fragment that shows it (owner), it also shows the question's media in the media
    /// toolbar (QuestionMediaToolbarViewHolder over MediaPagerAdapter's pages), its self progress
    /// and tag and the comments button (RightBar), the typed answer where one is required
    /// (AnswerTyping, Give up), the response count, the inline topic link (ViewTopic), its notes
    /// (NotesPanel's NoteView cards, where a tapped note shows its files and images, and a note is
    /// added, where notes are enabled), its comments inline (CommentThread with the
    /// CommentInputForm, expanded by CommentsExpanded) and, where the owner hosts it, the
    /// comments pop-up (CommentsPopup); a question denied for the test's access offers Purchase.
    /// </summary>
    public class QuestionViewHolder
    {
        private readonly TextView errorLabel;
        private readonly TextView textLabel;
        private readonly LinearLayout answers;
        private readonly Button responseButton;
        private readonly TextView discussionLabel;
        private readonly Fragment owner;
        private QuestionViewModel model;

        public QuestionViewHolder(View itemView, Fragment owner = null)
        {
            ItemView = itemView;
            this.owner = owner;
            errorLabel = itemView.FindViewById<TextView>(Resource.Id.question_error);
            textLabel = itemView.FindViewById<TextView>(Resource.Id.question_text);
            answers = itemView.FindViewById<LinearLayout>(Resource.Id.question_answers);
            responseButton = itemView.FindViewById<Button>(Resource.Id.button_response);
            discussionLabel = itemView.FindViewById<TextView>(Resource.Id.question_discussion);
        }

        public View ItemView { get; }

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

            if (owner != null)
            {
                BindContent(model, scope);
            }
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
                var eliminated = model.EliminatedAnswers.Contains(number);
                var button = new RadioButton(answers.Context)
                {
                    Text = $"{(char)('A' + index)}. {option.OptionText}{mark}",
                    Checked = model.SelectedAnswer.Value == number,
                    Enabled = !model.ReadOnly && !eliminated
                };
                button.Click += (sender, e) => model.SelectedAnswer.Set(number);
                if (owner == null || model.ReadOnly)
                {
                    answers.AddView(button);
                    continue;
                }

                // An option is eliminated, or brought back, by its own button.
                var row = new LinearLayout(answers.Context) { Orientation = Orientation.Horizontal };
                row.AddView(button);
                var eliminate = new Button(answers.Context) { Text = answers.Context.GetString(eliminated ? Resource.String.question_restore : Resource.String.question_eliminate) };
                eliminate.Click += async (sender, e) =>
                {
                    await (eliminated ? model.EliminatedAnswers.Remove(number) : model.EliminatedAnswers.Add(number));
                    Update();
                };
                row.AddView(eliminate);
                answers.AddView(row);
            }

            responseButton.Visibility = question != null && model.ResponseAvailable.Value ? ViewStates.Visible : ViewStates.Gone;
            responseButton.Text = expanded ? "HIDE EXPLANATION" : "SHOW EXPLANATION";

            discussionLabel.Text = question?.Discussion;
            discussionLabel.Visibility = expanded ? ViewStates.Visible : ViewStates.Gone;
        }

        #region Question's content

        /// <summary>
        /// What the question offers beside its options, shown within the owner's view.
        /// </summary>
        private void BindContent(QuestionViewModel model, CompositeDisposable scope)
        {
            var context = ItemView.Context;

            // Self progress, tag and the comments button, as the right bar shows them.
            var tagProgress = ItemView.FindViewById(Resource.Id.question_tag_progress);
            var selfProgress = ItemView.FindViewById<SelfMasteryCircleProgressIndicator>(Resource.Id.question_self_progress);
            var tagged = ItemView.FindViewById<CheckBox>(Resource.Id.question_tagged);
            var commentsButton = ItemView.FindViewById<Button>(Resource.Id.question_comments_button);
            ItemView.FindViewById(Resource.Id.question_right_bar).Visibility = ViewStates.Visible;
            tagged.Text = Localizer.Localize("Tag");
            commentsButton.Text = Localizer.Localize("Comments");
            selfProgress.SetProgressType(ProgressType.Self);
            Add(scope, selfProgress.Circle.Bind(model.SelfProgress));
            Add(scope, selfProgress.Bind(model.IsTagged));
            model.IsTagged.ObserveProperty(m => m.Value).Subscribe(value => tagged.Checked = value).InScopeOf(scope);
            Observable.FromEventPattern<CompoundButton.CheckedChangeEventArgs>(h => tagged.CheckedChange += h, h => tagged.CheckedChange -= h)
                .Where(e => e.EventArgs.IsChecked != model.IsTagged.Value)
                .Subscribe(e => model.IsTagged.Value = e.EventArgs.IsChecked)
                .InScopeOf(scope);
            model.RightBar.ObserveProperty(m => m.TagProgressViewVisible)
                .Subscribe(visible => tagProgress.Visibility = visible ? ViewStates.Visible : ViewStates.Gone)
                .InScopeOf(scope);
            model.RightBar.ObserveProperty(m => m.CommentsButtonVisible)
                .Subscribe(visible => commentsButton.Visibility = visible && owner is ICommentsPopupHost ? ViewStates.Visible : ViewStates.Gone)
                .InScopeOf(scope);
            Observable.FromEventPattern(h => commentsButton.Click += h, h => commentsButton.Click -= h)
                .Subscribe(_ => ShowCommentsPopup())
                .InScopeOf(scope);

            // The purchase is offered where the question is denied for its access.
            var purchase = ItemView.FindViewById<Button>(Resource.Id.question_purchase);
            purchase.Text = context.GetString(Resource.String.question_purchase);
            Observable.FromEventPattern(h => purchase.Click += h, h => purchase.Click -= h)
                .Subscribe(_ => model.Purchase.Execute(null))
                .InScopeOf(scope);

            var media = new QuestionMediaToolbarViewHolder(ItemView);
            var mediaToolbar = ItemView.FindViewById(Resource.Id.question_media_toolbar);
            void ToggleMedia(bool open)
            {
                media.MediaBlock.Visibility = open ? ViewStates.Visible : ViewStates.Gone;
                media.ToggleMediaBlock.Rotation = open ? 180 : 0;
                model.MediaCollection.Active.Value = open;
            }
            Observable.FromEventPattern<AndroidX.ViewPager.Widget.ViewPager.PageSelectedEventArgs>(h => media.ImageViewPager.PageSelected += h, h => media.ImageViewPager.PageSelected -= h)
                .Subscribe(_ => ShowMediaTitle(media))
                .InScopeOf(scope);
            Observable.FromEventPattern(h => media.ToggleMediaBlock.Click += h, h => media.ToggleMediaBlock.Click -= h)
                .Subscribe(_ => ToggleMedia(media.MediaBlock.Visibility != ViewStates.Visible))
                .InScopeOf(scope);
            Observable.FromEventPattern(h => media.CloseMediaBlockButton.Click += h, h => media.CloseMediaBlockButton.Click -= h)
                .Subscribe(_ => ToggleMedia(false))
                .InScopeOf(scope);

            var viewTopic = ItemView.FindViewById<Button>(Resource.Id.question_view_topic);
            viewTopic.Text = context.GetString(Resource.String.question_view_topic);
            Observable.FromEventPattern(h => viewTopic.Click += h, h => viewTopic.Click -= h)
                .Subscribe(_ => model.ViewTopic.Execute(null))
                .InScopeOf(scope);

            model.ObserveProperty(m => m.Question)
                .Where(q => q?.Body != null)
                .Subscribe(q =>
                {
                    purchase.Visibility = q.Body.ErrorStatus != null && model.CanPurchase ? ViewStates.Visible : ViewStates.Gone;
                    ShowMedia(media, mediaToolbar);
                    viewTopic.Visibility = model.ShowInlineTopicLink && q.Topic != null ? ViewStates.Visible : ViewStates.Gone;
                    ShowNotes();
                    BindComments(scope);
                })
                .InScopeOf(scope);
            model.ResponseExpanded.ObserveProperty(m => m.Value, false)
                .Subscribe(expanded =>
                {
                    ShowMedia(media, mediaToolbar);
                    // The explanation shown is read.
                    if (expanded)
                    {
                        model.MarkExplanationRead();
                    }
                })
                .InScopeOf(scope);

            var commentsToggle = ItemView.FindViewById<Button>(Resource.Id.question_comments_toggle);
            var comments = ItemView.FindViewById(Resource.Id.question_comments);
            Observable.FromEventPattern(h => commentsToggle.Click += h, h => commentsToggle.Click -= h)
                .Subscribe(_ => model.CommentsExpanded.Value = !model.CommentsExpanded.Value)
                .InScopeOf(scope);
            model.CommentsExpanded.ObserveProperty(m => m.Value)
                .Subscribe(expanded => comments.Visibility = expanded ? ViewStates.Visible : ViewStates.Gone)
                .InScopeOf(scope);

            BindTyping(scope);

            var count = ItemView.FindViewById<TextView>(Resource.Id.question_count);
            model.ObserveProperty(m => m.QuestionCount)
                .Subscribe(summary =>
                {
                    count.Text = summary == null ? null : context.GetString(Resource.String.question_count, summary.Count, $"{summary.PercentageCorrect}%", summary.CorrectInRow);
                    count.Visibility = summary == null ? ViewStates.Gone : ViewStates.Visible;
                })
                .InScopeOf(scope);

            model.NoteSet.Notes.Events().CollectionChanged += Notes_CollectionChanged;
            scope.Add(Disposable.Create(() => model.NoteSet.Notes.Events().CollectionChanged -= Notes_CollectionChanged));
            scope.Add(new NotesPanel(model.NoteSet, ItemView.FindViewById<LinearLayout>(Resource.Id.question_notes),
                ItemView.FindViewById<ListView>(Resource.Id.question_note_files), ItemView.FindViewById<RecyclerView>(Resource.Id.question_note_images),
                ItemView.FindViewById<EditText>(Resource.Id.question_note_text), ItemView.FindViewById<Button>(Resource.Id.question_add_note), NewNote));
        }

        private static void Add(CompositeDisposable scope, IBinding binding) => scope.Add(Disposable.Create(binding.Detach));

        /// <summary>
        /// The media toolbar shows where the question has media (its explanation's too, once open);
        /// its pages are made anew for what is shown.
        /// </summary>
        private void ShowMedia(QuestionMediaToolbarViewHolder media, View mediaToolbar)
        {
            var question = model.Question;
            if (question?.Body == null)
            {
                return;
            }

            var adapter = new MediaPagerAdapter(owner.ChildFragmentManager, question.Body.Images, question.ResponseImages, question.Body.Videos, question.ResponseVideos)
            {
                ResponseExpand = model.ResponseExpanded.Value
            };
            mediaToolbar.Visibility = adapter.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
            media.ImageViewPager.Adapter = adapter.Count > 0 ? adapter : null;
            ShowMediaTitle(media);
            if (adapter.Count == 0)
            {
                media.ResetView();
                media.MediaBlock.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The shown page's name and place among the pages, in the pager's order: the question's
        /// images and videos, then its explanation's.
        /// </summary>
        private void ShowMediaTitle(QuestionMediaToolbarViewHolder media)
        {
            var question = model.Question;
            var count = media.ImageViewPager.Adapter?.Count ?? 0;
            var names = question.Body.Images.SelfOrEmpty().Select(x => x.Name)
                .Concat(question.Body.Videos.SelfOrEmpty().Select(x => x.Name))
                .Concat(question.ResponseImages.SelfOrEmpty().Select(x => x.Name))
                .Concat(question.ResponseVideos.SelfOrEmpty().Select(x => x.Name))
                .ToList();
            var position = media.ImageViewPager.CurrentItem;
            var title = media.MediaSlides.FindViewById<TextView>(Resource.Id.question_media_title);
            title.Text = count == 0 || position >= names.Count ? null
                : $"{names[position]} {string.Format(Localizer.Localize("Image_X_of_N"), position + 1, count)}";
        }

        /// <summary>
        /// Where the answer is to be typed, the options are hidden until the typed text matches one
        /// (a tap chooses it) or the user gives up.
        /// </summary>
        private void BindTyping(CompositeDisposable scope)
        {
            var typing = ItemView.FindViewById(Resource.Id.question_typing);
            var typed = ItemView.FindViewById<EditText>(Resource.Id.question_typed_answer);
            var matches = ItemView.FindViewById<LinearLayout>(Resource.Id.question_typed_matches);
            var giveUp = ItemView.FindViewById<Button>(Resource.Id.question_give_up);

            model.ObserveProperty(m => m.RequiresAnswerTyping)
                .Subscribe(required =>
                {
                    typing.Visibility = required ? ViewStates.Visible : ViewStates.Gone;
                    answers.Visibility = required ? ViewStates.Gone : ViewStates.Visible;
                })
                .InScopeOf(scope);
            Observable.FromEventPattern<Android.Text.TextChangedEventArgs>(h => typed.TextChanged += h, h => typed.TextChanged -= h)
                .Subscribe(_ => model.AnswerTyping.Search = typed.Text)
                .InScopeOf(scope);
            Observable.FromEventPattern(h => giveUp.Click += h, h => giveUp.Click -= h)
                .Subscribe(_ => model.GiveUpAndShowOptions())
                .InScopeOf(scope);

            void ShowMatches()
            {
                matches.RemoveAllViews();
                foreach (var option in model.AnswerTyping.Options.ToList())
                {
                    var match = new Button(matches.Context) { Text = option.OptionText };
                    match.Click += (_, _) => model.SelectedAnswer.Set(option.OptionNumber);
                    matches.AddView(match);
                }
            }
            Observable.FromEventPattern<System.Collections.Specialized.NotifyCollectionChangedEventHandler, System.Collections.Specialized.NotifyCollectionChangedEventArgs>(h => model.AnswerTyping.Options.CollectionChanged += h, h => model.AnswerTyping.Options.CollectionChanged -= h)
                .Subscribe(_ => ShowMatches())
                .InScopeOf(scope);
        }

        private void Notes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => ShowNotes();

        /// <summary>
        /// The notes' cards show where the user's notes are enabled and the question has some; a
        /// note is added where they are enabled.
        /// </summary>
        private void ShowNotes()
        {
            ItemView.FindViewById(Resource.Id.question_notes).Visibility = model.NotesEnabled && model.NoteSet.Notes.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
            ItemView.FindViewById(Resource.Id.question_note_input).Visibility = model.NotesEnabled ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// A note typed under the question's notes, as a note on the question.
        /// </summary>
        private NoteContainer NewNote(string text)
        {
            var question = model.Question;
            if (question?.Identifier == null)
            {
                return null;
            }

            var note = new QuestionNote
            {
                TestQuestionId = question.Identifier.Value,
                Text = text,
                IsNote = true,
                IsHighlight = false,
                ActionDate = DateTime.Now,
                SpecialtyId = int.TryParse(question.Speciality?.Id, out var specialty) ? specialty : 0,
                MobileStartPosition = 0,
                MobileEndPosition = 0,
            };
            return QuestionViewModel.CreateNoteContainer(question, note);
        }

        /// <summary>
        /// The question's comments inline, with the input where the thread takes comments, loaded
        /// once first opened: the toggle (their count, once known) opens or closes them
        /// (CommentsExpanded). Each question set makes its threads anew.
        /// </summary>
        private void BindComments(CompositeDisposable scope)
        {
            var thread = model.CommentThread;
            var toggle = ItemView.FindViewById<Button>(Resource.Id.question_comments_toggle);
            var comments = ItemView.FindViewById<LinearLayout>(Resource.Id.question_comments);
            var list = ItemView.FindViewById<RecyclerView>(Resource.Id.question_comments_list);
            if (thread == null)
            {
                return;
            }

            toggle.Visibility = ViewStates.Visible;
            list.SetLayoutManager(new LinearLayoutManager(ItemView.Context));
            list.SetAdapter(null);
            // The comments load once first opened.
            model.CommentsExpanded.ObserveProperty(m => m.Value)
                .Where(expanded => expanded && list.GetAdapter() == null)
                .Subscribe(_ => list.SetAdapter(new CommentThreadAdapter(owner.ViewLifecycleOwner.Lifecycle, thread)))
                .InScopeOf(scope);
            foreach (var input in Enumerable.Range(0, comments.ChildCount).Select(comments.GetChildAt).OfType<MessageInputWithAttachmentsView>().ToList())
            {
                comments.RemoveView(input);
            }
            if (!thread.Readonly && model.CommentInputForm != null)
            {
                var input = new MessageInputWithAttachmentsView(ItemView.Context, null);
                comments.AddView(input);
                input.BehaviorFor(model.CommentInputForm).Apply(scope);
            }

            void ShowCount() => toggle.Text = string.Format(Localizer.Localize("Comments_N"), thread.Total.Count);
            toggle.Text = Localizer.Localize("Comments");
            Observable.FromEventPattern(h => thread.Total.CountChanged += h, h => thread.Total.CountChanged -= h)
                .Subscribe(_ => ShowCount())
                .InScopeOf(scope);
        }

        /// <summary>
        /// The comments pop-up over the question, in its owner, which hosts it.
        /// </summary>
        private void ShowCommentsPopup()
        {
            if (owner is ICommentsPopupHost && owner.ChildFragmentManager.FindFragmentById(Resource.Id.question_comments_popup) is not CommentsPopupFragment)
            {
                owner.ChildFragmentManager.SetFragment<CommentsPopupFragment>(Resource.Id.question_comments_popup);
            }
        }

        #endregion
    }
}
