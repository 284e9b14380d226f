/*
 * Site picker with a read-only observable list of sites, a nullable selected index, a select
 * command and a busy flag.
 */
using Nornetix.Core.BusinessLogic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Nornetix.Core.Presentation.Settings
{
    public interface ISiteSelection
    {
        ReadOnlyObservableCollection<SiteInfo> Sites { get; }

        int? SelectedIndex { get; }
        ICommand SelectCommand { get; }

        bool Busy { get; }
    }
}
