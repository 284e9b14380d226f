/*
 * Drives the patient step of the case-posting flow. It holds the patient fields, keeps a list of
 * procedure view models in step with the posting case, and saves through a Form when the user
 * presses Next or leaves the step. The constructor wires the subscriptions: procedure additions
 * and removals update the local list, any procedure change invalidates the field set, and entering
 * a full birth date fills in and locks Age. ReadDataFrom fills the fields from a saved case and
 * marks the step completed. TryToSave submits the patient data first and then updates the topic,
 * and ProcessNext moves the parent on only when that succeeds.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.ComponentModel;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Common.ListOfSteps;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.Presentation.Analytics;

namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
	public class PatientInfoViewModel
		: ReactiveViewModel,
			IStepViewModel,
			ILoadable,
			ITrackable,
			ILeavingCallback
	{
		/// <summary>
		/// Used only to advance to the next step after a successful save.
		/// </summary>
		private readonly PostNewCaseViewModel parent;
		private readonly IPostingCase postingCase;
		private readonly INavigationService navigationService;
		private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
		/// <summary>
		/// The set of fields that is validated and submitted. Which age fields it contains is
		/// decided lazily from SetAgeWay.
		/// </summary>
		private readonly FieldsCollection allFields;
		/// <summary>
		/// Starts false. ReadDataFrom sets it to true, and it is handed to the Form as the
		/// completion flag.
		/// </summary>
		private readonly BehaviorSubject<bool> isCompleted = new(false);
		private readonly EditableCollection<ProcedureViewModel> procedures = new();
		/// <summary>
		/// Shared by the delete and save loaders, so IsBusy reports either operation.
		/// </summary>
		private readonly BehaviorSubject<bool> isBusy = new(false);

		public PatientInfoViewModel(
			PostNewCaseViewModel parent,
			INavigationService navigationService,
			IPostingCase postingCase,
			ISearchService searchService
		)
		{
			this.parent = parent;
			this.postingCase = postingCase.SelfOrResolve();
			this.navigationService = navigationService.SelfOrResolve();

			this.postingCase.Procedures.Added
				.Subscribe(
					(procedure) =>
					{
						// Each new procedure gets a view model that shares this step's
						// Subscriptions and navigation service. Reindex runs after every add or
						// remove so the indexes stay consecutive.
						procedures.Add(new(procedure, Subscriptions, this.navigationService));
						procedures.Reindex();
					}
				)
				.InScopeOf(Subscriptions);

			this.postingCase.Procedures.Removed
				.Subscribe(
					(procedure) =>
					{
						// Removes the first view model that relates to the removed procedure. If
						// none matches, nothing is removed.
						procedures.RemoveIfNotNull(procedures.FirstOrDefault(x => x.RelatesTo(procedure)));
						procedures.Reindex();
					}
				)
				.InScopeOf(Subscriptions);

			// Item changes are mapped to Unit so they can merge with collection changes, and
			// either one invalidates allFields.
			this.postingCase.Procedures.ItemChanged
				.Select(x => Unit.Default)
				.Merge(this.postingCase.Procedures.Changed)
				.Subscribe(_ => allFields.Invalidate())
				.InScopeOf(Subscriptions);

			// The topic search field falls back to the adapter's Undefined hit. It reuses the
			// Diagnosis localization key for its title and searches with the single name "Topic".
			Topic =
				new LifeSearchFieldViewModel<LocalizableSearchHitViewModel>(adapter => adapter.Undefined)
				{
					Title = Localizer.Localize(nameof(Diagnosis)),
					Adapter =
						new DefaultElasticSearchAdapter(
							searchService,
							new[] { nameof(Topic) }
						)
				};

			// Diagnosis, Gender, Identifier, the history fields and Topic are always included.
			// With the default DateOfBirth, Day, Month and Year are validated and Age is skipped;
			// switching to Direct swaps them.
			allFields = new(
				new ConditionalEnumerable<FieldViewModel>(
					Diagnosis.Always(),
					Age.If(() => SetAgeWay == WayToSetAge.Direct),
					DayOfBirth.If(() => SetAgeWay == WayToSetAge.DateOfBirth),
					MonthOfBirth.If(() => SetAgeWay == WayToSetAge.DateOfBirth),
					YearOfBirth.If(() => SetAgeWay == WayToSetAge.DateOfBirth),
					Gender.Always(),
					Identifier.Always(),
					ChiefComplaint.Always(),
					HistoryOfPresentedIllness.Always(),
					PastMedicalHistory.Always(),
					PhysicalExam.Always(),
					Topic.Always()
				)
			);

			Next = new AsyncOperation(ProcessNext);

			Delete = new AsyncOperation(ProcessDelete);

			// Creates a new procedure on the posting case and presents the add screen for it.
			// Nothing here waits for that screen to close.
			CreateNewProcedure = new AsyncOperation(async (ct) =>
			{
				this.navigationService.Present<AddNewProcedureViewModel>(this.postingCase.Procedures.New());
			});

			AddProcedure = new TextButtonViewModel
			{
				Operation = CreateNewProcedure,
				Title = Localizer.Localize("+ Add Procedure").ToUpper()
			};

			// MainAction and SaveAndContinueButton both run Next and differ only in their title.
			MainAction = new TextButtonViewModel
			{
				Title = Localizer.Localize("Save"),
				Operation = Next
			};

			SaveAndContinueButton = new TextButtonViewModel
			{
				Title = Localizer.Localize("SaveAndContinue"),
				Operation = Next
			};

			// Deleting asks for confirmation first. The button is visible only while the patient
			// info state is Saved, so an unsaved case offers no delete.
			DeleteButton = new TextButtonWithPromptViewModel(
				new TextButtonViewModel
				{
					Title = ("Delete this case").ToUpper(),
					Operation = Delete
				}
					.Make(deleteButton => this.postingCase.PatientInfo.State
						.Subscribe(x => deleteButton.IsVisible.OnNext(x == EntityState.Saved))
						.InScopeOf(Subscriptions)
					),
				new Prompt
				{
					Message = "Are you sure you want to delete this case? All related data would be erased including attachment, procedures and references."
				})
				.DisablePermanently();

			// Computes the initial validity once all fields and subscriptions exist.
			allFields.Invalidate();

			// Runs whenever day, month or year changes. When the three form a date, Age is set to
			// the full years since then and locked; otherwise Age is unlocked for manual entry.
			DayOfBirth.Value
				.TogetherWith(MonthOfBirth.Value, YearOfBirth.Value)
				.Subscribe(_ =>
				{
					var dateOfBirth = new DateOfBirthFromPatientInfo(this);
					if (dateOfBirth.DateTime is not null)
					{
						Age.Set(new FullYears(dateOfBirth.DateTime.Value).Amount.ToString());
						Age.CurrentEnabled = false;
					}
					else
					{
						Age.CurrentEnabled = true;
					}
				})
				.InScopeOf(Subscriptions);
		}

		/// <summary>
		/// Deletes the whole case, then goes back two screens. If the delete throws, the navigation
		/// is skipped and FailSafe handles the error, while isBusy shows the loader throughout.
		/// </summary>
		private async Task ProcessDelete(CancellationToken ct)
		{
			await IAsyncMethod
				.Create(
					async a =>
					{
						await postingCase
							.Delete()
							.HandleUnauthorized()
							.InvokeAsync(a);
						navigationService.Back();
						navigationService.Back();
					}
				)
				.FailSafe()
				.ShowLoader(isBusy)
				.InvokeAsync(ct);
		}

		/// <summary>
		/// Fills the fields from a saved case. The date fields are filled only when a birth date
		/// exists, and Age only when it is above 0, so an age of 0 leaves the field empty. Marking
		/// the fields saved before validating lets the Form detect later edits, and the step is
		/// then reported completed.
		/// </summary>
		public void ReadDataFrom(CasePatientInfo value, Topic topic)
		{
			Diagnosis.Init(value.Diagnosis);
			Topic.Set(LocalizableSearchHitViewModel.Parse(topic));

			if (value.DateOfBirthday is not null)
			{
				DayOfBirth.Init(value.DateOfBirthday.Value.Date.Day.ToString());
				MonthOfBirth.Init(value.DateOfBirthday.Value.Date.Month.ToString());
				YearOfBirth.Init(value.DateOfBirthday.Value.Date.Year.ToString());
			}

			if (value.Age > 0)
			{
				Age.Init(value.Age.ToString());
			}

			Gender.Init(value.Gender);
			Identifier.Init(value.PatientId);
			ChiefComplaint.Init(value.ChiefComplaint);
			HistoryOfPresentedIllness.Init(value.HistoryOfPresentedIllness);
			PastMedicalHistory.Init(value.PastMedicalHistory);
			PhysicalExam.Init(value.PhysicalExam);
			allFields.MarkSaved();
			allFields.Validate();

			isCompleted.OnNext(true);
		}

		public int Index { get; set; }

		public IStepDescription Description { get; } = new PostNewCaseStepDescription(Localizer.Localize("Patient"));
		/// <summary>
		/// Starts false and is not changed in this class.
		/// </summary>
		public ISubject<bool> ForceEnabledForNavigation { get; } = new BehaviorSubject<bool>(false);

		/// <summary>
		/// Stores the case title under the Diagnosis property. It is required.
		/// </summary>
		public EditTextFieldViewModel Diagnosis { get; } = new(string.Empty)
		{
			Title = Localizer.Localize("Title"),
			ValidationRules = { new FieldIsRequiredRule() }
		};

		/// <summary>
		/// Age must be non-empty, digits only and between 0 and 150; for example, "151" and "-3"
		/// both fail.
		/// </summary>
		public EditTextFieldViewModel Age { get; } = new(string.Empty)
		{
			Title = Localizer.Localize(nameof(Age)),
			Tip = Localizer.Localize("Years"),
			KeyboardStyle = KeyboardStyle.Numbers,
			ValidationRules = { new FieldIsRequiredRule(), new NumbersOnlyRule(), new ValueInRange("[0, 150]") }
		};

		/// <summary>
		/// The range check covers only 1 to 31, so a combination such as day 31 in month 2 is left
		/// to DateOfBirthFromPatientInfo.
		/// </summary>
		public EditIntegerFieldViewModel DayOfBirth { get; } = new()
		{
			Title = "Day",
			Tip = "DD",
			ValidationRules = { new FieldIsRequiredRule(), new ValueInRange("[1, 31]") }
		};

		public EditIntegerFieldViewModel MonthOfBirth { get; } = new()
		{
			Title = "Month",
			Tip = "MM",
			ValidationRules = { new FieldIsRequiredRule(), new ValueInRange("[1, 12]") }
		};

		/// <summary>
		/// Limits the birth year to between 1800 and 2200.
		/// </summary>
		public EditIntegerFieldViewModel YearOfBirth { get; } = new()
		{
			Title = "Year",
			Tip = "YYYY",
			ValidationRules = { new FieldIsRequiredRule(), new ValueInRange("[1800, 2200]") }
		};

		/// <summary>
		/// Defaults to Male, so the required rule is met without user input.
		/// </summary>
		public FieldViewModel<Gender> Gender { get; } = new(Data.Cases.PostNewCase.Gender.Male)
		{
			Title = Localizer.Localize(nameof(Gender)),
			ValidationRules = { new FieldIsRequiredRule() }
		};

		/// <summary>
		/// Has no validation rules, so an empty identifier is accepted.
		/// </summary>
		public EditTextFieldViewModel Identifier { get; } = new(string.Empty)
		{
			Title = Localizer.Localize("MRN"),
			Tip = Localizer.Localize("ForYourReferenceAndHidden")
		};

		public EditTextFieldViewModel ChiefComplaint { get; } = new(string.Empty)
		{
			Title = Localizer.Localize(nameof(ChiefComplaint)),
			ValidationRules = { new FieldIsRequiredRule() }
		};

		public EditTextFieldViewModel HistoryOfPresentedIllness { get; } = new(string.Empty)
		{
			Title = Localizer.Localize(nameof(HistoryOfPresentedIllness))
		};

		public EditTextFieldViewModel PastMedicalHistory { get; } = new(string.Empty)
		{
			Title = Localizer.Localize(nameof(PastMedicalHistory)),
			SuggestedValue = Localizer.Localize("Noncontributory")
		};

		public EditTextFieldViewModel PhysicalExam { get; } = new(string.Empty)
		{
			Title = Localizer.Localize(nameof(PhysicalExam))
		};

		public LabelFieldViewModel ProceduresTitle { get; } = new()
		{
			Title = Localizer.Localize("ProcedureHistory")
		};

		public IAsyncOperation Delete { get; }
		public IAsyncOperation CreateNewProcedure { get; }
		public IAsyncOperation Next { get; }
		public TextButtonViewModel SaveAndContinueButton { get; }
		public TextButtonViewModel MainAction { get; }
		public ITextButtonViewModel DeleteButton { get; }

		/// <summary>
		/// allFields reads this value each time it is enumerated; changing it has no effect until
		/// the fields are invalidated or validated again.
		/// </summary>
		public WayToSetAge SetAgeWay { get; set; } = WayToSetAge.DateOfBirth;

		public ISubject<bool> IsCompleted { get => isCompleted; }

		public IEditableCollection<ProcedureViewModel> Procedures { get => procedures; }

		public LifeSearchFieldViewModel<LocalizableSearchHitViewModel> Topic { get; }

		/// <summary>
		/// Leaving the step triggers the same save as Next and returns whether it succeeded.
		/// </summary>
		public Task<bool> OnLeave(CancellationToken ct) => TryToSave(ct);

		public IObservable<bool> IsBusy => isBusy;

		public ITextButtonViewModel AddProcedure { get; }

		/// <summary>
		/// Advances the parent flow only after a successful save, so invalid data keeps the user on
		/// this step.
		/// </summary>
		private async Task ProcessNext(CancellationToken ct)
		{
			if (await TryToSave(ct))
			{
				parent.Next();
			}
		}

		/// <summary>
		/// Copies the field values into postingCase.PatientInfo, validates allFields and submits,
		/// keeping the values after success. Submission is skipped when nothing has changed since
		/// the last save.
		/// </summary>
		private async Task<bool> TryToSave(CancellationToken ct)
		{
			var result =
				await new Form()
					.LoadData(() => postingCase.PatientInfo.ReadDataFrom(this))
					.With(allFields)
					.With(() => postingCase.PatientInfo)
					.WithCompletion(isCompleted)
					.WithLoader(isBusy)
					.DoNotResetFieldsAfterSuccessSubmission()
					.DoNotSubmitIfNothingIsChanged()
					.Submit(ct);

			if (result)
			{
				// The topic is validated again after the patient info is saved. If it is invalid,
				// the method returns false even though the patient info was already submitted.
				Topic.ValidateManually();
				if (!Topic.CurrentIsInvalid)
				{
					// A numeric topic id is stored on the case, and any other id, such as the
					// Undefined hit's, removes the topic. These calls are not awaited, and
					// FailSafe suppresses their errors.
					var topicId = new IntFromStringWithValidation(Topic.CurrentValue.Id);
					if (topicId.IsInt)
					{
						postingCase
							.Topic
							.Set(
								new Data.Cases.PostNewCase.Topic
								{
									Id = topicId.Int,
								}
							)
							.HandleUnauthorized()
							.FailSafe()
							.InvokeAsync(ct);
					}
					else
					{
						postingCase
							.Topic
							.Remove()
							.HandleUnauthorized()
							.FailSafe()
							.InvokeAsync(ct);
					}
				}
				else
				{
					return false;
				}
			}

			return result;
		}

		/// <summary>
		/// Chooses the age input: DateOfBirth derives Age from the three date fields, while Direct
		/// has the user type Age.
		/// </summary>
		public enum WayToSetAge
		{
			DateOfBirth,
			Direct,
		}

		/// <summary>
		/// Reports the patient-info editing screen to analytics.
		/// </summary>
		public Screen GetScreenInfo() => new(Nornetix.Core.Infrastructure.Resources.Analytics.EditCasePatientInfo);
	}
}
