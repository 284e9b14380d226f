using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Events;
using Nornetix.Core.Presentation.Groups;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Adapters.CME;

namespace Nornetix.UI.Droid.Activities.CME
{
    /// <summary>
    /// The user's CME exams as navigation opens them (the CME menu's active SAE): the title and the
    /// kind (active or completed) come from the view model's parameters. A tap on an active
    /// program opens its tracker, the POCL one for a point-of-care program, else the SAE one.
    /// </summary>
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTop, Label = "CmeMyExamsActivity")]
    [NavigatableActivity(typeof(CmeMyExamsViewModel))]
    public class CmeMyExamsActivity : BaseCmeDashboardActivity
    {
        private readonly ViewModelHelper<CmeMyExamsViewModel> modelHelper;
        private ListView list;

        public CmeMyExamsActivity()
        {
            modelHelper = new ViewModelHelper<CmeMyExamsViewModel>(this);
        }

        public CmeMyExamsActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            modelHelper = new ViewModelHelper<CmeMyExamsViewModel>(this);
        }

        protected override CmeMyExamsViewModel InitializeViewmodel(Bundle savedInstanceState) => modelHelper.ViewModel;

        protected override string CmeTitle => ViewModel.Title;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            list = FindViewById<ListView>(Resource.Id.cme_list);
            list.ItemClick += List_ItemClick;
        }

        protected override void OnDestroy()
        {
            list.ItemClick -= List_ItemClick;
            base.OnDestroy();
        }

        protected override BaseAdapter CreateAdapter() =>
            ViewModel.Active ? new CmeListAdapter(ViewModel) : base.CreateAdapter();

        private void List_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (ViewModel.Active)
            {
                new HomeViewModel.CmeListItem(ViewModel[e.Position], ObjectFactory.Instance.Get<INavigationService>()).Navigate();
            }
        }
    }
}
