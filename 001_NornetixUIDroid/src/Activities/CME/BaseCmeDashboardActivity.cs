using System;

using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Groups;
using Nornetix.UI.Droid.Adapters.CME;
using Nornetix.UI.Droid.Extensions;
using static Nornetix.UI.Droid.Analytics.Tracking;

namespace Nornetix.UI.Droid.Activities.CME
{
    /// <summary>
    /// Dashboard of the user's CME exams: the subclass supplies the view model and the title; the
    /// list shows once the view model has loaded, the content showing the load's state until then.
    /// </summary>
    public abstract class BaseCmeDashboardActivity : BaseActivity
    {
        private ViewGroup content;
        private ListView list;

        protected BaseCmeDashboardActivity()
        {
        }

        protected BaseCmeDashboardActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected CmeMyExamsViewModel ViewModel { get; private set; }

        protected abstract CmeMyExamsViewModel InitializeViewmodel(Bundle savedInstanceState);

        protected abstract string CmeTitle { get; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_cme_dashboard);

            ViewModel = InitializeViewmodel(savedInstanceState);

            content = FindViewById<ViewGroup>(Resource.Id.content);
            list = FindViewById<ListView>(Resource.Id.cme_list);

            CreateToolbar();
            CustomToolbar.SetMenuVisible(false);
            CustomToolbar.Title = CmeTitle;

            ViewModel.Load.StateChanged += Load_StateChanged;
            Load_StateChanged(this, EventArgs.Empty);
            ViewModel.Load.ExecuteIfNotRunning();
        }

        protected override void OnStart()
        {
            base.OnStart();
            Track(ViewModel);
        }

        protected override void OnDestroy()
        {
            ViewModel.Load.StateChanged -= Load_StateChanged;
            base.OnDestroy();
        }

        /// <summary>
        /// The adapter is set once, on the first state change that finds the view model loaded.
        /// </summary>
        private void Load_StateChanged(object sender, EventArgs e)
        {
            content.ShowStateOf(ViewModel.Load);
            if (ViewModel.IsLoaded && list.Adapter == null)
            {
                list.Adapter = CreateAdapter();
            }
        }

        /// <summary>
        /// The rows of the exams; the completed ones by default.
        /// </summary>
        protected virtual BaseAdapter CreateAdapter() => new CompletedCmeListAdapter(this, ViewModel);
    }
}
