using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.SkillMaster.Evaluation;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Input;

namespace Nornetix.Core.Presentation.Skills.Evaluation
{
    /// <summary>
    /// Handles the grading of a single skill.
    /// </summary>
    public class GradeSkillViewModel : ViewModel, INotifyDataErrorInfo, IScreen, ITrackable, IHasInitializer<string>, IHasInitializer
    {
        private readonly INavigationService _navigation;

        private string _comment;

        private bool _busy;

        private readonly CalculatedProperty<GradeSkillViewModel, bool> _commentRequired;
        private readonly CalculatedProperty<GradeSkillViewModel, bool> _waitingForComment;
        private CalculatedProperty<GradeSkillViewModel, bool> _canSubmit;
        private readonly IAsyncOperation _submit;
        private readonly IAsyncOperation _decline;

        public SkillEvaluation Ticket { get; private set; }

        /// <summary>
        /// Gets the title of the screen.
        /// </summary>
        public string Title { get; } = Localizer.Localize("Evaluation");

        /// <summary>
        /// Starts at a value cast from -1 rather than one of the three Options, so no grade is
        /// picked when the screen opens.
        /// </summary>
        private GradeValue _grade = (GradeValue)(-1);
        private bool _expanded = true;

        /// <summary>
        /// Gets the grading options.
        /// </summary>
        public KeyValuePair<GradeValue, string>[] Options { get; } = new[]
        {
            new KeyValuePair<GradeValue, string>(GradeValue.TryAgain, "Try Again"),
            new KeyValuePair<GradeValue, string>(GradeValue.Good, "Good"),
            new KeyValuePair<GradeValue, string>(GradeValue.Excellent, "Excellent"),
        };

        /// <summary>
        /// Whenever this instance is used, it must be initialized first.
        /// </summary>
        /// <param name="service">The service used for grading actions.</param>
        /// <param name="navigation">Used to navigate back to the previous screen.</param>
        /// <param name="messenger">Used to send a message letting others know the result of the evaluation.</param>
        public GradeSkillViewModel(ISkillEvaluationsHttpService service, INavigationService navigation, IMessenger messenger)
        {
            _navigation = navigation;

            _commentRequired = new CalculatedProperty<GradeSkillViewModel, bool>(
                this,
                new[] { nameof(Grade) },
                x => x.Grade == GradeValue.TryAgain,
                x => x.OnPropertyChanged(nameof(CommentRequired)));

            // Also raises ErrorsChanged for Comment, because GetErrors and HasErrors read
            // WaitingForComment and the validation display would otherwise stay stale.
            _waitingForComment = new CalculatedProperty<GradeSkillViewModel, bool>(
                this,
                new[] { nameof(Grade), nameof(Comment) },
                x => x.Grade == GradeValue.TryAgain && string.IsNullOrWhiteSpace(x.Comment),
                x =>
                {
                    x.OnPropertyChanged(nameof(WaitingForComment));
                    x.OnErrorsChanged(nameof(Comment));
                });

            // The lambda reads _submit when it runs, not now, so it only has to be assigned before
            // the command first executes.
            var submit = new RelayCommand(() => _submit.Execute(), CanSubmit);
            Submit = submit;

            Decline = new RelayCommand(() => _decline.Execute(true));

            // Built after the Submit command so its change handler can reach it. A Grade or
            // Comment change raises CanExecuteChanged so the bound button checks CanSubmit again.
            _canSubmit = new CalculatedProperty<GradeSkillViewModel, bool>(
                this,
                new[] { nameof(Grade), nameof(Comment) },
                x => x.CanSubmit(),
                x => submit.RaiseCanExecuteChanged());

            _submit = new AsyncOperation(async ct =>
            {
                await service.Grade(Tenant.Current, this.Id, (int)Grade, Comment, ct);

                // The message goes out only after the service call completes, so listeners are
                // told the result after the server has recorded it.
                messenger.Send(new GradeSkillEvaluationMessage { EvaluationId = Id, Decline = false });

                // Going back is handed to WhenBecomeActive instead of being called directly.
                WhenBecomeActive(() => _navigation.Back());
            });
            _decline = new AsyncOperation(async ct =>
            {
                await service.Decline(Tenant.Current, this.Id);

                messenger.Send(new GradeSkillEvaluationMessage { EvaluationId = Id, Decline = true });

                WhenBecomeActive(() => _navigation.Back());
            });
            Load = new AsyncOperation(async ct =>
            {
                // Once a ticket has been fetched, running Load again does nothing and never
                // fetches it a second time.
                if (IsLoaded)
                    return;

                Ticket = await service.Get(Tenant.Current, this.Id, ct);
                // A null or empty URL leaves VisualSign null, and ExecuteViewVisualSign then does
                // nothing.
                VisualSign = !string.IsNullOrEmpty(Ticket.VisualSignUrl) ? new MediaItem { Type = MediaItemType.Image, Url = Ticket.VisualSignUrl } : null;

                // IsLoaded is derived from Ticket, so its change has to be raised by hand.
                OnPropertyChanged(nameof(IsLoaded));
            });

            // Seeds Busy from the current state. The two handlers below keep it true while either
            // submit or decline is running.
            Busy = IsBusy();

            _submit.IsRunning.Changed += (s, b) => Busy = IsBusy();
            _decline.IsRunning.Changed += (s, b) => Busy = IsBusy();

            ViewVisualSign = new RelayCommand(ExecuteViewVisualSign);
            Toggle = new RelayCommand(() => Expanded = !Expanded);
        }

        public void Initialize(string id)
        {
            // Load, Submit and Decline all send this Id, so it must be set before any of them run.
            Id = id;
        }

        public void Initialize(object parameters)
        {
            // The parameter must be a string or null. Any other type makes the cast throw
            // InvalidCastException.
            Initialize((string)parameters);
        }

        /// <summary>
        /// Gets the ID of the evaluation being graded.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the evaluation has been loaded from the API:.
        /// </summary>
        public bool IsLoaded => Ticket != null;

        /// <summary>
        /// Gets an operation that can be executed to load the data for this screen.
        /// </summary>
        public IAsyncOperation Load { get; }

        /// <summary>
        /// Gets the grade given to the new skill.
        /// </summary>
        public GradeValue Grade
        {
            get => _grade;
            set => SetAndRaiseIfChanged(ref _grade, value);
        }

        /// <summary>
        /// Gets the comment given to the new skill.
        /// </summary>
        public string Comment
        {
            get => _comment;
            set => SetAndRaiseIfChanged(ref _comment, value);
        }

        /// <summary>
        /// Gets a value indicating whether this screen is busy with some async operation.
        /// </summary>
        public bool Busy
        {
            get => _busy;
            private set => SetAndRaiseIfChanged(ref _busy, value);
        }

        /// <summary>
        /// Gets the visual sign of the student.
        /// </summary>
        public MediaItem VisualSign { get; private set; }

        /// <summary>
        /// Gets a value indicating whether a comment is required the current selections.
        /// </summary>
        public bool CommentRequired => _commentRequired.Value;

        /// <summary>
        /// Gets a value indicating whether we're waiting for a comment before allowing the user to submit.
        /// </summary>
        public bool WaitingForComment => _waitingForComment.Value;

        /// <summary>
        /// Gets a value indicating whether the evaluation is expand.
        /// </summary>
        public bool Expanded
        {
            get => _expanded;
            private set => SetAndRaiseIfChanged(ref _expanded, value);
        }

        /// <summary>
        /// Gets a command that will submit the evaluation.
        /// </summary>
        public ICommand Submit { get; }
        /// <summary>
        /// Gets a command that will decline the evaluation.
        /// </summary>
        public ICommand Decline { get; }

        /// <summary>
        /// Gets a command that shows the visual sign of the student.
        /// </summary>
        public ICommand ViewVisualSign { get; }
        
        public ICommand Toggle { get; }

        public string GetInfo()
        {
            var sb = new StringBuilder();
            // Shows the weekday, abbreviated month, unpadded day and four-digit year, using the
            // current culture. With no ticket or no date, nothing follows the label.
            sb.AppendFormat("Date Performed: {0}", Ticket?.Date.HasValue == true ? Ticket.Date.GetValueOrDefault().ToString("dddd, MMM d, yyyy") : null);
            sb.AppendLine();
            // Surrounding whitespace is trimmed. A missing ticket or location leaves the value
            // blank.
            sb.AppendFormat("Location: {0}", Ticket?.Location?.Trim());

            return sb.ToString();
        }

        /// <summary>
        /// Any grade other than None is enough, except TryAgain, which also needs a comment that
        /// is not empty or only whitespace.
        /// </summary>
        private bool CanSubmit() => Grade != GradeValue.None && (Grade != GradeValue.TryAgain || Grade == GradeValue.TryAgain && !string.IsNullOrWhiteSpace(Comment));

        private bool IsBusy() => _submit.IsRunning.Value || _decline.IsRunning.Value;

        private void ExecuteViewVisualSign()
        {
            if (VisualSign == null)
                return;

            var mediaCollection = new MediaCollection();
            mediaCollection.SetItems(new[] { VisualSign });

            var vm = new MediaCollectionModalViewModel
            {
                Media = mediaCollection
            };

            this._navigation.ShowMediaCollectionModal(vm);
        }

        protected override void OnStart()
        {
            // Skips the fetch once loaded, and ExecuteIfNotRunning stops a second load from
            // overlapping one already in progress.
            if (IsLoaded == false)
                Load.ExecuteIfNotRunning();
        }

        #region INotifyDataErrorInfo
        public IEnumerable GetErrors(string propertyName)
        {
            // Comment is the only property that ever reports an error.
            if (propertyName == nameof(Comment) && WaitingForComment)
                return new[] { "Comment is required." };
            else
                return Enumerable.Empty<object>();
        }

        /// <summary>
        /// Gets a value indicating whether this instance represents an invalid grade selection.
        /// </summary>
        public bool HasErrors => WaitingForComment;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        private void OnErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
        #endregion

        public Screen GetScreenInfo()
        {
            return new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.SkillmasterGradeSkill };
        }
    }
}
