/*
 * Modal shown when a feature needs the online version, displaying a fixed offline message. The
 * Close command and the OK button both close through ModalHandle, which does nothing if no handle
 * has been assigned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Infrastructure.Analytics;

namespace Nornetix.Core.Presentation.Topics
{
    using static System.Threading.Tasks.Task;
    using Common;

    public class FeatureNotAvailableModel : ViewModel, IScreen, IModalViewModel
    {
        public Nornetix.Core.Presentation.Settings.IModalHandle ModalHandle { get; set; }
        public String Message { get; set; } = "You are in offline mode. \r\n This feature available in online version only.";
        public void CloseModel()
        {
            ModalHandle?.Close();
        }

        public ICommand Close { get; }

        public FeatureNotAvailableModel()
        {
            Close = new RelayCommand(CloseModel);
            OkButton = new TextButtonViewModel
            {
                Title = "Ok",
                Operation = new AsyncOperation(ExecuteCloseModel)
            };
        }

        /// <summary>
        /// Wraps the synchronous close so it matches the task-returning signature that
        /// AsyncOperation takes.
        /// </summary>
        private async Task ExecuteCloseModel(CancellationToken ct)
        {
            CloseModel();
            await CompletedTask;
        }

        public TextButtonViewModel OkButton { get; }
    }
}
