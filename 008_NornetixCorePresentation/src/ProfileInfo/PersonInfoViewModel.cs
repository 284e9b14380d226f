/*
 * Holds the user record shown in a profile's info section and turns taps on a meeting or an
 * education entry into navigation. Data can only be written from within the assembly, and each
 * command receives its item from the view.
 */
using System.Windows.Input;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

namespace Nornetix.Core.Presentation.ProfileInfo;

public class PersonInfoViewModel : ViewModel
{
    private INavigationService navigation;
    private UserInfo? data;

    public PersonInfoViewModel(INavigationService navigation)
    {
        this.navigation = navigation;
        
        ShowMeeting = new RelayCommand<MeetingInfo>(ExecuteShowMeeting);
        ShowEducationOrganization = new RelayCommand<UserEducationInfo>(ExecuteShowEducationOrganization);
    }

    public UserInfo? Data
    {
        get => data;
        internal set => this.SetAndRaiseIfChanged(ref data, value);
    }

    public ICommand ShowMeeting { get; }
    
    public ICommand ShowEducationOrganization { get; }

    private void ExecuteShowMeeting(MeetingInfo meeting)
    {
        navigation.ShowEvent(new ObjectLink(meeting.EventId, meeting.Name));
    }

    private void ExecuteShowEducationOrganization(UserEducationInfo education)
    {
        // A null or empty school address makes the tap do nothing rather than open a blank page.
        if (!string.IsNullOrEmpty(education.SchoolUrl)) {
            navigation.ShowUrl(education.SchoolUrl);
        }
    }
}
