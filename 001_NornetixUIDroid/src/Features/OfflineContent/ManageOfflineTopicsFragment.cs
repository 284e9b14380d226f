/*
 * Inflates the offline topics screen and binds Download and Delete to the view model's commands.
 * Every widget is recomputed in the single Update method whenever the busy flag, the download
 * progress or the content state changes. The content state comes from an observable followed for
 * the view's lifetime. It is also seeded from the states pattern right after subscribing. Update
 * derives the state text, the last-update line, the progress bar and both buttons' enabled state
 * from current together with the view model's flags.
 */
using System;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.OfflineContent;
using Nornetix.CrossCutting;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.OfflineContent
{
    /// <summary>
    /// The offline topics' state (none yet, downloading with its percent, updating, all loaded,
    /// offline), when they were last updated, and Download and Delete, which wait while a download
    /// runs or the device is offline.
    /// </summary>
    [NavigatableFragment(typeof(ManageOfflineTopicsViewModel))]
    public class ManageOfflineTopicsFragment : BaseViewModelFragment2<ManageOfflineTopicsViewModel>, INavigationItemHost
    {
        private TextView state;
        private TextView updated;
        private ProgressBar progress;
        private Button download;
        private Button delete;
        /// <summary>
        /// The last known content state: written by the subscription and by the first read, and
        /// read only by Update.
        /// </summary>
        private ContentState current;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_manage_offline_topics, container, false);
            state = view.FindViewById<TextView>(Resource.Id.offline_topics_state);
            updated = view.FindViewById<TextView>(Resource.Id.offline_topics_updated);
            progress = view.FindViewById<ProgressBar>(Resource.Id.offline_topics_progress);
            download = view.FindViewById<Button>(Resource.Id.offline_topics_download);
            delete = view.FindViewById<Button>(Resource.Id.offline_topics_delete);
            // Button labels come from the localizer, not from the layout.
            download.Text = Localizer.Localize("DownloadTopics");
            delete.Text = Localizer.Localize("DeleteTopics");
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Bindings.Add(download.SetCommandEx(ViewModel.DownloadTopics));
            Bindings.Add(delete.SetCommandEx(ViewModel.DeleteTopics));
            // Both bindings call the whole Update instead of changing one widget, so every widget
            // always reflects all of the inputs together.
            Bindings.Add(this.SetBinding(() => ViewModel.IsBusy).WhenSourceChanges(Update));
            Bindings.Add(this.SetBinding(() => ViewModel.DownloadProgress).WhenSourceChanges(Update));

            ViewModel.ObservableContentState
                .Subscribe(x =>
                {
                    current = x;
                    Update();
                })
                .InScopeOf(ViewScope);
            // The states are published without replay, so the screen starts from the current one,
            // read once it follows them.
            current = ObjectFactory.Instance.Get<IStatesPattern<ContentState>>().CurrentState;
            Update();
        }

        private void Update()
        {
            // Download is allowed only in these two idle states. Downloading, Updating, offline
            // mode or finishing all keep it disabled.
            var waiting = current is ContentState.WaitWithNoContentYet or ContentState.WaitWhenAllContentLoaded;
            state.Text = current switch
            {
                ContentState.Downloading => $"{GetString(Resource.String.offline_state_downloading)} {ViewModel.DownloadProgress}%",
                ContentState.Updating => GetString(Resource.String.offline_state_updating),
                ContentState.WaitWhenAllContentLoaded => GetString(Resource.String.offline_state_loaded),
                ContentState.WaitInOfflineMode => GetString(Resource.String.offline_state_offline),
                ContentState.WaitWithNoContentYet => GetString(Resource.String.offline_state_none),
                ContentState.WaitProcessFinish => GetString(Resource.String.offline_state_finishing),
                _ => GetString(Resource.String.offline_state_unknown),
            };
            // The date is converted to local time and formatted with the short date pattern "d".
            // It is empty when the view model has no topics.
            updated.Text = ViewModel.HasTopics
                ? $"{GetString(Resource.String.offline_last_update)} {ViewModel.LastUpdateTime.ToLocalTime():d}"
                : string.Empty;
            progress.Progress = ViewModel.DownloadProgress;
            // The bar's value is updated in every state but is shown only while Downloading.
            progress.Visibility = current == ContentState.Downloading ? ViewStates.Visible : ViewStates.Gone;
            download.Enabled = waiting && !ViewModel.IsBusy && ViewModel.CanUseOfflineTopics;
            // Delete needs the view model to report all topics loaded and the state to be
            // WaitWhenAllContentLoaded at the same time, and nothing may be busy.
            delete.Enabled = ViewModel.AllTopicsHasBeenLoaded && current == ContentState.WaitWhenAllContentLoaded && !ViewModel.IsBusy;
        }
    }
}
