using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.QBank.TestExecution
{
    /// <summary>
    /// Shows the smart test's start while it runs (or its error); the view model then opens the
    /// test's run in place of this screen.
    /// </summary>
    [NavigatableFragment(typeof(StartSmartTestViewModel))]
    public class StartSmartTestFragment : BaseViewModelFragment2<StartSmartTestViewModel>
    {
        private ViewGroup content;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return content = new FrameLayout(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                .WhenSourceChanges(() => content.ShowStateOf(ViewModel.Load)));
        }
    }
}
