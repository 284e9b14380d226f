/*
 * Shows a bottom sheet where the user picks a page from the view model's Position pair, using
 * Item1 as the current 0-based index and Item2 as the page count. The wheel shows 1-based labels
 * over 0-based values. Moving the wheel only records a pending index. When the sheet closes,
 * WillSelectPage gets that index, but only if it differs from the one shown at open. A sheet built
 * without a view model skips picker setup and closes itself.
 */
using Android.Content;
using Android.Widget;
using Google.Android.Material.BottomSheet;
using Nornetix.Core.Presentation.Cards.Slider;
using AndroidX.Fragment.App;
using Android.Views;
using Android.OS;
using AndroidX.DrawerLayout.Widget;
using Nornetix.UI.Droid.Extensions;
using System;

namespace Nornetix.UI.Droid.Features.Cards.Fragments;

public class BottomNumberPickerFragment : BottomSheetDialogFragment
{
    /// <summary>
    /// Called at most once per change, from OnDismiss, with the new 0-based index; its bool result
    /// is ignored.
    /// </summary>
    public Func<int, bool> WillSelectPage { get; set; }

    private readonly CardPageViewModel viewModel;
    private int newIndex;
    /// <summary>
    /// currentIndex holds the index shown at open; newIndex follows the wheel, so they differ only
    /// after the user moves it.
    /// </summary>
    private int currentIndex;
    private NumberPicker picker;
	
	public BottomNumberPickerFragment()
	{
	}

	public BottomNumberPickerFragment(CardPageViewModel viewModel)
	{
        this.viewModel = viewModel;
    }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // A sheet re-created by the framework has no view model, so it closes instead.
        if (viewModel == null)
            DismissAllowingStateLoss();
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.bottom_number_picker, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        picker = view.FindViewById<NumberPicker>(Resource.Id.picker);

        if (viewModel == null)
            return;

        InitNumberPicker();
    }
    
    private void InitNumberPicker()
    {
        currentIndex = newIndex = viewModel.Position.Item1;
        // With state saving off, restored view state cannot overwrite the value taken from the
        // view model below.
        picker.SaveEnabled = false;
        picker.SaveFromParentEnabled = false;
        // For example, Item2 = 3 gives labels "1", "2", "3" for values 0 to 2; the labels are set
        // before MaxValue because the picker rejects a range wider than its label array.
        var displayedValues = new string[viewModel.Position.Item2];
        for (int i = 1; i <= viewModel.Position.Item2; i++)
            displayedValues[i - 1] = i.ToString();

        picker.SetDisplayedValues(displayedValues);
        picker.MinValue = 0;
        picker.MaxValue = viewModel.Position.Item2 - 1;
        picker.Value = viewModel.Position.Item1;
        picker.ValueChanged += Picker_ValueChanged;
    }

    private void Picker_ValueChanged(object sender, NumberPicker.ValueChangeEventArgs e)
    {
        newIndex = e.NewVal;
    }

    public override void OnDismiss(IDialogInterface dialog)
    {
        // Setting currentIndex before invoking means a repeated dismiss does not report the same
        // page twice.
        if (currentIndex != newIndex)
        {
            currentIndex = newIndex;
            WillSelectPage?.Invoke(currentIndex);
        }
        base.OnDismiss(dialog);
    }
}
