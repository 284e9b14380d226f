using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using static Nornetix.Core.BusinessLogic.App;

namespace Nornetix.Core.Presentation.Notes
{
    public partial class NotesCollection
    {
        /// <summary>
        /// Shows a Yes/No prompt and runs the action only for "Yes". The subscriber is an async
        /// lambda, so the observable does not wait for the action to finish.
        /// </summary>
        private void ConfirmAndExecute<T>(Func<T, Task> action, T arg)
        {
            alerts
                .ConfirmAsync("Are you sure?", new[] { "Yes", "No" })
                .ToObservable()
                .ObserveOn(Schedulers.UI)
                .Subscribe(async result =>
                {
                    if ("Yes".Equals(result))
                    {
                        IsBusy = true;
                        try
                        {
                            await action(arg);
                        }
                        catch (Exception e)
                        {
                            // Action failures are handled only once the app is active again, so an
                            // error raised while backgrounded is not shown until the app returns.
                            lifecycle.WhenBecomeActive(() => ExceptionHandler.Handle(e, true));
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                }, e => ExceptionHandler.Handle(e, false));
        }

        /// <summary>
        /// Prepare can take time; the document is opened on the UI scheduler after it arrives, and
        /// failures go to the error handler.
        /// </summary>
        private void OpenRemoteFile(RemoteFile remoteFile)
        {
            documents
                .Prepare(remoteFile)
                .ObserveOn(Schedulers.UI)
                .Subscribe(doc => doc.Open(), ex => ExceptionHandler.Handle(ex, true));
        }

        private void RefreshCount()
        {
            Count = new NotesCount(notes.Count, highlights.Count);
        }
    }
}
