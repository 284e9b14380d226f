/*
 * View model for a sponsor's overview tab. It holds the sponsor shown and raises a change
 * notification when that sponsor is replaced. It also offers a command that opens a person's
 * profile through navigation.
 */
using System.Windows.Input;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Data.Sponsors;
using Microsoft.Toolkit.Mvvm.Input;

namespace Nornetix.Core.Presentation.Sponsors
{
    public class OverviewTabViewModel : ViewModel
    {
        public OverviewTabViewModel(INavigationService navigation)
        {
            ShowPerson = new RelayCommand<UserInfo>((person) => navigation.ShowProfileInfo(person));
        }

        public Sponsor? Sponsor
        {
            get => sponsor;
            internal set => this.SetAndRaiseIfChanged(ref sponsor, value);
        }
        private Sponsor? sponsor;

        public ICommand ShowPerson { get; }
    }
}
