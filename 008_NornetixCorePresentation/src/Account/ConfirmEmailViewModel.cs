/*
 * Backs a screen that offers one login command and reports itself to analytics under a fixed
 * confirm-email screen name. The command gets the navigation service from the global object
 * factory each time it runs, not through the constructor.
 */
using GalaSoft.MvvmLight.Command;
using Nornetix.CrossCutting;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;

namespace Nornetix.Core.Presentation.Account
{
    public class ConfirmEmailViewModel : ViewModel, ITrackable
    {
        public ConfirmEmailViewModel()
        {
            Login = new RelayCommand(DoLogin);
        }

        /// <summary>
        /// Static, so the command's delegate holds no reference to this view model instance.
        /// </summary>
        private static void DoLogin()
        {
            ObjectFactory.Instance.Get<INavigationService>().ShowLogin();
        }

        public System.Windows.Input.ICommand Login { get; }

        public Infrastructure.Analytics.Screen GetScreenInfo()
        {
            return new Infrastructure.Analytics.Screen()
            {
                Name = Infrastructure.Resources.Analytics.ConfirmEmail
            };
        }
    }
}
