/*
 * Builds the body of a select-field dialog: a toolbar with Done and Cancel above a scrollable
 * SelectionView. The SelectionView edits a clone of the view model, so picks stay in the clone
 * until Done copies the clone's current value into the real model. Both buttons run manual
 * validation and dismiss Dialog, so the owner must assign Dialog before either button is clicked.
 * Every click subscription is tied to the passed subscriptions scope.
 */
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using System;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.DatePickerControls;

public class SingleSelectBoard<T> : VerticalStackView, IDialogReference {
  public SingleSelectBoard(Context context,
                           SelectFieldViewModel<T> vm,
                           CompositeDisposable subscriptions)
    : base(context) {
    Spacing = 4.Dp();

    // Gives the SelectionView a copy to edit, so choices made and then cancelled never reach vm.
    var proxy = vm.Clone();

    Items = [
      new KeyboardToolbar(context).Make(toolbar => {
        toolbar.Done
          .ObserveClick()
          .Subscribe(_ => {
            // Done is the only path that moves the picked value into vm; validation then runs on
            // that new value.
            vm.Set(proxy.CurrentValue);
            vm.ValidateManually();

            Dialog.Dismiss();
          })
          .InScopeOf(subscriptions);

        toolbar.Cancel
          .ObserveClick()
          .Subscribe(_ => {
            // Cancel leaves vm as it was but still validates it, so the field shows its state
            // after the dialog closes.
            vm.ValidateManually();

            Dialog.Dismiss();
          })
          .InScopeOf(subscriptions);
      }),
      new NestedScrollView(context).Make(scroll => {
        scroll.AddView(
          new SelectionView<T>(context, proxy, subscriptions),
          new ViewGroup.LayoutParams(
            ViewGroup.LayoutParams.MatchParent,
            ViewGroup.LayoutParams.WrapContent));
      })];
  }

  /// <summary>
  /// Set by whoever shows the board; both toolbar handlers dereference it when clicked.
  /// </summary>
  public ViewDialogFragment Dialog { get; set; }
}
