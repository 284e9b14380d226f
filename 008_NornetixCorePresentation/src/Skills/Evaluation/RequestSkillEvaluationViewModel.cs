/*
 * Drives a screen that requests a skill evaluation for one group and skill, with a date, faculty
 * member and location chosen through three pickers. Initialize must set the group and skill before
 * Load runs, because Load fetches the options for that group and then fills the pickers and
 * defaults. Submit checks the form, sends the request and maps any server errors to fields or to
 * an alert. On success it stores the chosen faculty id in user settings for the next visit and
 * broadcasts a SkillEvaluatedEvent.
 */
using Nornetix.Core.BusinessLogic.SkillMaster.Evaluation;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Options;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Nornetix.Core.Presentation.Skills.Evaluation;

public class RequestSkillEvaluationViewModel : ViewModel, IViewModelWithOptionsAsync, IViewModelWithOptions, Analytics.ITrackable
{
    /// <summary>
    /// Error keys returned by the service that match one of these names are shown on that field.
    /// Any other key's messages go into a single alert.
    /// </summary>
    private readonly HashSet<string> _fields = new() 
    {
        nameof(GroupId),
        nameof(SkillId),
        nameof(Date),
        nameof(Faculty),
        nameof(Location)
    };

    private SkillEvaluationOptions _options;

    private GroupMemberBrief _faculty;
    /// <summary>
    /// Backed by user settings, so the faculty chosen at the last successful submit becomes the
    /// default on the next load.
    /// </summary>
    protected string SelectedFacultyId
    {
        get => BusinessLogic.App.UserSettings.SelectedSelectedFacultyId;
        set => BusinessLogic.App.UserSettings.SelectedSelectedFacultyId = value;
    }

    private DateTime            _date     ;
    private ObjectLink          _location ;
    private string              _groupId  ;
    private string              _skillId  ;
    private string              _skillTitle;
    
    private readonly ViewModelValidation _validation;

    public event EventHandler OnUpdated;

    /// <summary>
    /// Holds one inner list of three options: index 0 is Date, 1 is Faculty and 2 is Location.
    /// RaiseOptionChanged and the property setters depend on this order.
    /// </summary>
    public List<List<IViewModelOption>> Options { get; } = new();
    public List<IViewModelOptionGroup> OptionGroups { get; } = new();

    public RequestSkillEvaluationViewModel( ISkillEvaluationService service)
    {
        _validation = new ViewModelValidation(this, new CreateSkillEvaluationViewModelValidator())
        {
            OnErrorsChanged = OnErrorsChanged
        };

        // Loads the options for the current _groupId, so Initialize has to run first.
        Load = new AsyncOperation(async ct =>
        {
            _options = await service.GetOptions(_groupId,ct);
            
            OnPropertyChanged(nameof(IsLoaded));

            // Both lists are cleared before the defaults are set below. This keeps
            // RaiseOptionChanged from firing while the option list is being rebuilt.
            OptionGroups.Clear();
            Options.Clear();

            Date = DateTime.Today;
            
            var selected    = SelectedFacultyId;
            var itemsMember = _options.Groups.SelectMany(x => x.Members);
            // Picks the member whose Id matches the remembered faculty id. If none matches, it
            // takes the first member across all groups, and Faculty stays null when there are no
            // members.
            Faculty         = itemsMember.FirstOrDefault(x => string.Equals(selected, x.Id)) ?? itemsMember.FirstOrDefault();

            Location = _options.Groups.SelectMany(x => x.Locations).FirstOrDefault();
            
            OptionGroups.Add(new LogicalOptionsGroup());
            Options.Add(new List<IViewModelOption>()
            {
                new GenericOption<DateTime>("DATE", () => Date, v => Date = v).BindPicker(new SimpleChoisePicker<DateTime>(new[]{DateTime.Today.AddDays(-1), DateTime.Today, DateTime.Today.AddDays(1), DateTime.Today.AddDays(2)}, d => d.ToString("ddd, MMMM d"), (d,c) => d.ToString("ddd, MMMM d") == (string) c)),
                new GenericOption<GroupMemberBrief>("FACULTY", "SURGEON", () => Faculty, v => Faculty = v)  .BindPicker(new SimpleChoisePicker<GroupMemberBrief>(() => _options.Groups.SelectMany(x => x.Members).OrderBy(x => x.User.LastName).ThenBy(x => x.User.FirstName).Distinct(new GroupMemberBrief.ByIdComparer()), x => x,            (i,t) => string.Equals(i.User.Id, ((GroupMemberBrief) t).User.Id))),  
                new GenericOption<ObjectLink>("LOCATION", () => Location, v => Location = v).BindPicker(new SimpleChoisePicker<ObjectLink>(() => _options.Groups.SelectMany(x => x.Locations).OrderBy(x => x.Title).Distinct(new ObjectLinkComparer()),   x => x?.Title,      (i,t) => string.Equals(i?.Title, (string)t)))              
            });
            
            // Runs after the pickers are built, so subscribers see the full option list.
            OnUpdated?.Invoke(this, EventArgs.Empty);
        }).WhenEnd(() => ((AsyncOperationRelayCommand) Submit).RaiseCanExecuteChanged());

        Submit = new AsyncOperationRelayCommand(ExecuteSubmit, CanExecuteSubmit)
        {
            Operation = new AsyncOperation(async ct =>
            {
                try
                {
                    // The request is built from the current fields when the operation runs, not
                    // when the command is created.
                    var result = await service.Create(GetCreateRegust());

                    if (!result.Success)
                    {
                        List<object> errors = null;
                        
                        foreach (var entry in result.Errors)
                        {
                            var key  = entry.Key;
                            var data = entry.Value.Cast<object>().ToArray();

                            // For example, an error keyed "Date" is attached to the Date field,
                            // while an error keyed "General" joins the alert text.
                            if (_fields.Contains(key))
                            {
                                _validation.SetErrors(key, data);
                            }
                            else
                            {
                                errors = errors ?? new List<object>();
                                errors.AddRange(data);
                            }
                        }

                        if (errors?.Count > 0)
                        {
                            var alertPresenter = CrossCutting.ObjectFactory.Instance.Get<Infrastructure.Helpers.IAlertPresenter>();

                            var msg = string.Join(Environment.NewLine, errors.Select(x => x.ToString()));
                            
                            alertPresenter.ShowMessage(msg);
                        }

                        // Throws even when every error was attached to a field, so the operation
                        // ends in failure and the success steps below are skipped.
                        throw new Exception("Validation failed");
                    }
                    SelectedFacultyId = Faculty.Id;
                    Presentation.GlobalEvents.EventManager.Instance.Send(new SkillEvaluatedEvent() {GroupId = _groupId, SkillId = _skillId});
                }
                catch (Exception e)
                {
                    // Debug.Fail only has an effect in debug builds. The rethrow still passes the
                    // failure on to the operation.
                    System.Diagnostics.Debug.Fail(nameof(Submit), e.Message);
                    throw;
                }
            })
            .WhenStart(() => ((AsyncOperationRelayCommand) Submit).RaiseCanExecuteChanged())
            .WhenEnd(() => ((AsyncOperationRelayCommand) Submit).RaiseCanExecuteChanged())
        };
    }

    public void Initialize(string groupId, ObjectLink skillLink)
    {
        // An empty group id is stored as null, so the service receives null instead of "".
        _groupId    = string.IsNullOrEmpty(groupId) ? null : groupId;
        _skillId    = skillLink.Id;
        _skillTitle = skillLink.Title;
    }

    private sealed class ObjectLinkComparer : IEqualityComparer<ObjectLink>
    {
        public bool Equals(ObjectLink x, ObjectLink y)
        {
            return string.Equals(x.Id, x.Id);
        }

        public int GetHashCode(ObjectLink obj)
        {
            return obj.Id.GetHashCode();
        }
    }

    public bool IsLoaded => _options != null;

    public IAsyncOperation Load { get; private set; }

    public string GroupId    => _groupId;
    public string SkillId    => _skillId;
    public string SkillTitle => _skillTitle;

    public DateTime Date
    {
        get => _date;
        set
        {
            SetAndRaiseIfChanged(ref _date, value);
            RaiseOptionChanged(0);
        }
    }
    public GroupMemberBrief Faculty
    {
        get => _faculty;
        set
        {
            SetAndRaiseIfChanged(ref _faculty, value);
            RaiseOptionChanged(1);
        }
    }
    public ObjectLink Location
    {
        get => _location;
        set
        {
            SetAndRaiseIfChanged(ref _location, value);
            RaiseOptionChanged(2);
        }
    }

    public IAsyncOperationCommand Submit { get; private set; }
    
    public bool Ready => IsLoaded;

    protected override void OnStart()
    {
        if (!IsLoaded)
        {
            Load.ExecuteIfNotRunning();
        }
    }

    public Screen GetScreenInfo() => new Screen {Name = Infrastructure.Resources.Analytics.RequestSkillEvaluationScreen};

    public event EventHandler<OptionChangedEventArgs> OnOptionChanged;
    
    /// <summary>
    /// Does nothing until Load has built the single list of three options. After that, each change
    /// re-checks whether Submit can run and reports the option's position as group 0, item index.
    /// </summary>
    private void RaiseOptionChanged(int index)
    {
        if (Options.Count == 1 && Options[0].Count == 3)
        {
            ((AsyncOperationRelayCommand) Submit).RaiseCanExecuteChanged();
            OnOptionChanged?.Invoke(this, new OptionChangedEventArgs(0, index));
        }
    }
    
    private SkillEvaluationEnterRequest GetCreateRegust()
    {
        return new SkillEvaluationEnterRequest
        {
            Group    = _groupId,
            Skill    = _skillId,
            Date     = Date,
            Faculty  = Faculty.Id,
            Location = Location.Id
        };
    }

    private bool CanExecuteSubmit()
    {
        // A running submit blocks a second one before any validation is done.
        if (Submit.Operation.IsRunning.Value)
        {
            return false;
        }

        // Turns on inline validation the first time the command is queried, so field errors are
        // shown from that point on.
        _validation.ValidateInline = true;
        return _validation.Validate();
    }

    private void ExecuteSubmit()
    {
        // Checks again here because the command may be invoked without a fresh CanExecute check.
        if (!CanExecuteSubmit())
        {
            return;
        }
        ((IAsyncOperation)Submit.Operation).Execute();
    }

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    private void OnErrorsChanged(string propertyName)
    {
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
    }
}
