using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Settings;
using Nornetix.Core.Presentation.Topics;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Fragments.Topics
{
    /// <summary>
    /// The notice of a feature the offline app lacks, which the side menu, the account menu and
    /// topics present: its message and its OK button, which closes it.
    /// </summary>
    [NavigatableFragment(typeof(FeatureNotAvailableModel))]
    public class FeatureNotAvailableFragment : BaseViewModelFragment2<FeatureNotAvailableModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The notice is shown in its own screen, which closing it ends.
            ViewModel.ModalHandle ??= new ActionModalHandle(() => Activity?.Finish());

            var view = inflater.Inflate(Resource.Layout.fragment_feature_not_available, container, false);
            view.FindViewById<TextView>(Resource.Id.feature_not_available_message).Text = ViewModel.Message;
            view.FindViewById<AppCompatButton>(Resource.Id.feature_not_available_ok).BindWith(ViewModel.OkButton, Subscriptions);
            return view;
        }
    }
}
