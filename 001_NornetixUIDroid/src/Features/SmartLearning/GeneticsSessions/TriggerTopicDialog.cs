/*
 * Shows TriggerTopicModal as a full-screen dialog that hosts an inner fragment. OnCreateView
 * builds an empty FrameLayout with id int.MaxValue. OnCreate places a TriggerTopicFragment into
 * that id through the child fragment manager, so the two ids must match. On recreation the saved
 * state is not null, and the child fragment manager restores the inner fragment itself. The inner
 * fragment inflates the confirm layout, fills in the title and message, and binds the busy state
 * and both buttons to the view model.
 */
using Android.App;
using AndroidX.Fragment.App;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.SmartLearning.GeneticSessions;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.Shared.Helpers;
using Binding = GalaSoft.MvvmLight.Helpers.Binding;
using FrameLayout = Android.Widget.FrameLayout;
using LayoutInflater = Android.Views.LayoutInflater;
using TextView = Android.Widget.TextView;
using Bundle = Android.OS.Bundle;
using View = Android.Views.View;
using ViewGroup = Android.Views.ViewGroup;
namespace Nornetix.UI.Droid.Features.SmartLearning.GeneticsSessions;

[NavigatableFragment(typeof(TriggerTopicModal))]
public class TriggerTopicDialog : DialogFragment
{
    private class TriggerTopicFragment : BaseViewModelFragment2<TriggerTopicModal>
    {
        private TextView title;
        private TextView message;
        private TextView negativeButton;
        private TextView positiveButton;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Holds the views for OnViewStateRestored, which runs after this method.
            View view = inflater.Inflate(Resource.Layout.Dialog_ConfirmTrigger, container, false);
            title = view.FindViewById<TextView>(Resource.Id.title);
            message = view.FindViewById<TextView>(Resource.Id.message);
            negativeButton = view.FindViewById<TextView>(Resource.Id.negativeButton);
            positiveButton = view.FindViewById<TextView>(Resource.Id.positiveButton);

            return view;
        }

        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);
            title.Text = ViewModel.Title;
            message.Text = ViewModel.Message;

            // Recomputes the busy state of the fragment's root view whenever ViewModel.Busy
            // changes.
            Bindings.Add(this.SetBinding(() => ViewModel.Busy).WhenSourceChanges(()
                => View.SetBusy(ViewModel.Busy)));

            // The negative button cancels and the positive button triggers the topic.
            Bindings.Add(
                negativeButton.SetCommandEx(ViewModel.CancelCommand),
                positiveButton.SetCommandEx(ViewModel.TriggerCommand)
            );
        }
    }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // SetStyle must run before the dialog is created, which is why it is called in OnCreate.
        SetStyle((int) DialogFragmentStyle.Normal, Resource.Style.NornetixFullScreenModal);

        // Adding the fragment only on first creation stops a second copy from being added on top
        // of the restored one.
        if (savedInstanceState == null)
        {
            var sheet = new TriggerTopicFragment();
            sheet.CopyParametersFrom(this);

            ChildFragmentManager
                .BeginTransaction()
                .Replace(int.MaxValue, sheet)
                .CommitNow();
        }
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // This id is the container id that OnCreate passes to Replace.
        var dialogFragmentContainer = new FrameLayout(Context)
        {
            Id = int.MaxValue
        };

        return dialogFragmentContainer;
    }
}
