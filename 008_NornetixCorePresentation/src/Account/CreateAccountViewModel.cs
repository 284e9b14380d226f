/*
 * A registration form view model that loads the form's options once, validates each field as it
 * changes, and submits a request built from the fields. Server errors go back onto the matching
 * fields or into a single alert. Every field setter goes through SetAndValidate, which raises
 * change notification and then validates that property through the shared _validation object. That
 * object's error callback feeds the INotifyDataErrorInfo ErrorsChanged event. ExecuteSubmit starts
 * the register operation only after client validation passes, and OnStart runs Load while Options
 * is still null.
 */
namespace Nornetix.Core.Presentation.Account
{
    using Nornetix.Core.BusinessLogic.Account;
    using Nornetix.Core.Infrastructure.Analytics;
    using Nornetix.Core.Infrastructure.Exceptions;
    using Nornetix.Core.Infrastructure.Helpers;
    using Nornetix.Core.Presentation.Analytics;
    using Nornetix.Core.Presentation.Common;
    using Nornetix.CrossCutting;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows.Input;
    using AsyncOperation = Nornetix.Core.Presentation.AsyncOperation;

    public class CreateAccountViewModel : ViewModel, INotifyDataErrorInfo, IScreen, ITrackable
    {
        /// <summary>
        /// Holds the errors for each property. Its OnErrorsChanged callback forwards changes to
        /// this class's ErrorsChanged event.
        /// </summary>
        private readonly ViewModelValidation _validation;
        /// <summary>
        /// Property names that can show errors. A server error whose key is in this set becomes a
        /// field error; every other error goes into one combined alert.
        /// </summary>
        private readonly HashSet<string> _fields;
        /// <summary>
        /// Also set as Submit's Operation, and CanExecuteSubmit reads its IsRunning state.
        /// </summary>
        private readonly IAsyncOperation _register;

        public CreateAccountViewModel(IAccountService service, IAlertPresenter alerts)
        {
            // Created first because every property setter calls _validation, including the Country
            // and Title assignments at the end of this constructor.
            _validation = new ViewModelValidation(this, new CreateAccountViewModelValidator())
            {
                OnErrorsChanged = OnErrorsChanged
            };
            Load = new AsyncOperation(async ct =>
            {
                // Load does nothing once Options is set, so running it again after a successful
                // load is harmless.
                if (IsLoaded)
                {
                    return;
                }
                try
                {
                    var options = await service.GetRegistrationRequestOptions(ct);
                    Options = options;
                }
                catch (ServiceException)
                {
                    // If the view is active, the failure alert's callback goes to login and the
                    // method returns before Loaded is raised. If it is inactive, execution falls
                    // through: Loaded and the notifications still fire while Options stays null.
                    if (IsActive)
                    {
                        alerts.ShowMessage("Failed to load registration form.", NavigateToLogin);
                        return;
                    }
                }
                Loaded?.Invoke(this, EventArgs.Empty);

                OnPropertyChanged(nameof(IsLoaded));
                OnPropertyChanged(nameof(Options));
            });
            _register = new AsyncOperation(async ct =>
            {
                var result = await service.SubmitRegistrationRequest(BuildRequest());
                if (!result.Success)
                {
                    List<object> nonFieldErrors = null;
                    // Each entry pairs a key with a list of messages. An "Email" key, for example,
                    // sets errors on the Email field, while a key not in _fields adds its messages
                    // to nonFieldErrors.
                    foreach (var (key, list) in result.Errors)
                    {
                        var errors = list.Cast<object>().ToArray();
                        if (_fields.Contains(key))
                        {
                            _validation.SetErrors(key, errors);
                        }
                        else
                        {
                            // The list is created only when needed, so no alert appears when every
                            // error belongs to a field.
                            nonFieldErrors = nonFieldErrors ?? new List<object>();
                            nonFieldErrors.AddRange(errors);
                        }
                    }
                    if (nonFieldErrors?.Count > 0)
                    {
                        // Messages are joined one per line into a single alert.
                        var message = string.Join(Environment.NewLine, nonFieldErrors.Select(x => x.ToString()));
                        ObjectFactory.Instance.Get<IAlertPresenter>().ShowMessage(message, null);
                    }
                    // Raised after the server errors are applied. ExecuteSubmit also raises it
                    // when client validation fails.
                    Validated?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    ObjectFactory.Instance.Get<INavigationService>().ShowRegistrationConfirm();
                }
            });
            Submit = new AsyncOperationRelayCommand(ExecuteSubmit, CanExecuteSubmit)
            {
                Operation = _register
            };
            Cancel = new GalaSoft.MvvmLight.Command.RelayCommand(NavigateToLogin, false);
            // Safe to fill after the operations are created, because their lambdas read _fields
            // only when they run.
            _fields = new HashSet<string>
            {
                nameof(FirstName),
                nameof(LastName),
                nameof(Title),
                nameof(DateOfBirth),
                nameof(Email),
                nameof(Password),
                nameof(PasswordConfirm),
                nameof(Country),
                nameof(Location),
                nameof(Position),
                nameof(ResidencyStartYear),
                nameof(PracticeStartYear),
                nameof(Specialty),
                nameof(MedicalSchool),
                nameof(GraduationYear)
            };
            // These defaults go through the setters, so they are validated and raise change
            // notifications right away.
            Country = "US";
            Title = "MD";
        }

        private static void NavigateToLogin() => ObjectFactory.Instance.Get<INavigationService>().ShowLogin(null, null);

        public ICommand Cancel { get; }

        public event EventHandler Validated;

        private void ExecuteSubmit()
        {
            // Blocks a second submit while a registration is still running.
            if (!CanExecuteSubmit()) return;
            // Switched on at the first submit attempt and never switched off in this class.
            _validation.ValidateInline = true;
            if (_validation.Validate())
            {
                _register.Execute(true);
            }
            else
            {
                Validated?.Invoke(this, EventArgs.Empty);
            }
        }

        private bool CanExecuteSubmit() => !_register.IsRunning.Value;

        private string _firstName;
        public string FirstName { get => _firstName; set => SetAndValidate(ref _firstName, value); }

        private string _lastName;
        public string LastName { get => _lastName; set => SetAndValidate(ref _lastName, value); }

        private string _title;
        public string Title { get => _title; set => SetAndValidate(ref _title, value); }

        private DateTime? _dateOfBirth;
        public DateTime? DateOfBirth { get => _dateOfBirth; set => SetAndValidate(ref _dateOfBirth, value); }

        private string _email;
        public string Email { get => _email; set => SetAndValidate(ref _email, value); }

        private string _password;
        public string Password
        {
            get => _password;
            set
            {
                SetAndValidate(ref _password, value);
                // The confirmation is revalidated only if one has been entered. A mismatch then
                // updates without flagging an empty confirm field.
                if (!string.IsNullOrEmpty(PasswordConfirm))
                {
                    _validation.Validate(nameof(PasswordConfirm));
                }
            }
        }

        private string _passwordConfirm;
        public string PasswordConfirm { get => _passwordConfirm; set => SetAndValidate(ref _passwordConfirm, value); }

        private string _location;
        public string Location { get => _location; set => SetAndValidate(ref _location, value); }

        private string _country;
        public string Country { get => _country; set => SetAndValidate(ref _country, value); }

        private string _position;

        public string Position
        {
            get => _position;
            set
            {
                // The required flags are read before the change so their notifications fire only
                // when a flag actually flips. For example, moving from "Orthopaedic Resident -
                // PGY1" to "Orthopaedic Fellow" keeps ResidencyStartYearRequired true, so no event
                // is raised for it.
                var residencyStartYearRequired = ResidencyStartYearRequired;
                var practiceStartYearRequired = PracticeStartYearRequired;
                SetAndValidate(ref _position, value);
                if (residencyStartYearRequired != ResidencyStartYearRequired)
                {
                    OnPropertyChanged(nameof(ResidencyStartYearRequired));
                }
                if (practiceStartYearRequired != PracticeStartYearRequired)
                {
                    OnPropertyChanged(nameof(PracticeStartYearRequired));
                }
            }
        }

        private int? _residencyStartYear;
        public int? ResidencyStartYear { get => _residencyStartYear; set => SetAndValidate(ref _residencyStartYear, value); }

        private readonly HashSet<string> _residentPositions = new HashSet<string>
        {
            "Orthopaedic Resident - PGY1",
            "Orthopaedic Resident - PGY2",
            "Orthopaedic Resident - PGY3",
            "Orthopaedic Resident - PGY4",
            "Orthopaedic Resident - PGY5",
            "Orthopaedic Fellow",
        };

        /// <summary>
        /// Needs an exact string match in the set; a null or unlisted Position gives false.
        /// </summary>
        public bool ResidencyStartYearRequired => _residentPositions.Contains(Position);

        private int? _practiceStartYear;
        public int? PracticeStartYear { get => _practiceStartYear; set => SetAndValidate(ref _practiceStartYear, value); }

        private readonly HashSet<string> _practicePositions = new HashSet<string>
        {
            "Orthopaedic Surgeon - Private",
            "Orthopaedic Surgeon - Academic",
            "Orthopaedic Surgeon - Hospital",
            "Orthopaedic Researcher - PhD",
        };

        /// <summary>
        /// Same exact-match rule as ResidencyStartYearRequired, but for the practice positions.
        /// </summary>
        public bool PracticeStartYearRequired => _practicePositions.Contains(Position);

        private string _specialty;
        public string Specialty { get => _specialty; set => SetAndValidate(ref _specialty, value); }

        private string _medicalSchool;
        public string MedicalSchool { get => _medicalSchool; set => SetAndValidate(ref _medicalSchool, value); }

        private int? _graduationYear;
        public int? GraduationYear { get => _graduationYear; set => SetAndValidate(ref _graduationYear, value); }

        /// <summary>
        /// CallerMemberName supplies the property name, and Validate is called on every set,
        /// whether or not SetAndRaiseIfChanged saw a change.
        /// </summary>
        protected void SetAndValidate<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            SetAndRaiseIfChanged(ref field, value, propertyName);
            _validation.Validate(propertyName);
        }

        public IAsyncOperationCommand Submit { get; }

        protected override void OnStart()
        {
            if (!IsLoaded)
            {
                // Guarded both by IsLoaded here and by the operation's own not-running check.
                Load.ExecuteIfNotRunning(false);
            }
        }

        /// <summary>
        /// A null DateOfBirth becomes default(DateTime). A start year is sent only when the current
        /// Position requires it and otherwise gets its type's default. PasswordConfirm is not
        /// included.
        /// </summary>
        private RegistrationRequest BuildRequest()
            => new RegistrationRequest
            {
                FirstName = FirstName,
                LastName = LastName,
                Title = Title,
                DateOfBirth = DateOfBirth ?? default,
                Email = Email,
                Password = Password,
                Country = Country,
                Location = Location,
                Position = Position,
                PracticeStartYear = PracticeStartYearRequired ? PracticeStartYear : default,
                ResidencyStartYear = ResidencyStartYearRequired ? ResidencyStartYear : default,
                Specialty = Specialty,
                MedicalSchool = MedicalSchool,
                GraduationYear = GraduationYear,
            };

        public RegistrationRequestOptions Options { get; private set; }
        /// <summary>
        /// Derived from Options, so a failed load leaves IsLoaded false and a later OnStart tries
        /// again.
        /// </summary>
        public bool IsLoaded => Options != null;

        public event EventHandler Loaded;

        public IAsyncOperation Load { get; }

        public Screen GetScreenInfo() => new Screen
        {
            Name = Infrastructure.Resources.Analytics.Registration
        };

        /// <summary>
        /// Reads errors straight from _validation, the same store that raises ErrorsChanged.
        /// </summary>
        public IEnumerable GetErrors(string propertyName) => _validation.GetErrors(propertyName);

        public bool HasErrors => _validation.HasErrors;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Called by _validation through the OnErrorsChanged callback set in the constructor.
        /// </summary>
        protected virtual void OnErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
    }
}
