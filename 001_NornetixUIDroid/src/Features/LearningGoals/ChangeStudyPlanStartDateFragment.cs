/*
 * Inflates the start-date form, puts a LabelWithPlaceholderView into its startDate frame, and
 * wires the two buttons to the view model's SaveChanges and Close commands. The controls are made
 * in OnCreateView and bound in OnViewCreated. There the date field gets the fragment's
 * Subscriptions and child fragment manager, and the view model's busy state is mirrored onto the
 * whole view.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.LearningGoals;
using Nornetix.Core.Presentation.Settings;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.LearningGoals;

/// <summary>
/// The study plan's new start date, presented from the current focus: a tap on the date opens a
/// date picker, Save sends it and closes, Cancel closes.
/// </summary>
[NavigatableFragment(typeof(ChangeStudyPlanStartDateViewModel), HostInActivity = true)]
public class ChangeStudyPlanStartDateFragment : BaseViewModelFragment2<ChangeStudyPlanStartDateViewModel>, INavigationItemHost
{
    private LabelWithPlaceholderView startDate;
    private Button save;
    private Button cancel;

    public NavigationItem NavigationItem { get; } = new() { Title = Localizer.Localize("EditStartDate") };

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // The view model closes itself through its handle; here that ends the screen presenting it.
        ViewModel.ModalHandle = new ActionModalHandle(() => Activity?.Finish());
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_change_study_plan_start_date, container, false);

        view.FindViewById<TextView>(Resource.Id.title).Text = Localizer.Localize("NewStartDate");
        startDate = new LabelWithPlaceholderView(Context);
        view.FindViewById<FrameLayout>(Resource.Id.startDate).AddView(startDate);
        save = view.FindViewById<Button>(Resource.Id.save);
        save.Text = Localizer.Localize("Save");
        cancel = view.FindViewById<Button>(Resource.Id.cancel);
        cancel.Text = Localizer.Localize("Cancel");

        return view;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        startDate.BindWith(ViewModel.StartDate, Subscriptions, ChildFragmentManager);
        // Both command bindings go into Bindings, so they are released together with the
        // fragment's other bindings.
        Bindings.Add(save.SetCommandEx(ViewModel.SaveChanges), cancel.SetCommandEx(ViewModel.Close));
        Bindings.Add(this.SetBinding(() => ViewModel.IsBusy)
            .WhenSourceChanges(() => View.SetBusy(ViewModel.IsBusy)));
    }
}
