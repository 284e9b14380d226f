/*
 * Shows a reorderable list of learning-goal order items above three action buttons, all fed by a
 * view model borrowed from the parent fragment. The layout is inflated first; the buttons are then
 * built and bound to view model members. A binding on CurrentCustomization rebuilds the table
 * whenever that value changes and is non-empty. Dragging rows raises Reordered, which calls
 * ApplyReordering on the view model. A second binding mirrors IsBusy onto the view.
 */
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.LearningGoals;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ReorderableTableControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using System;
using System.Linq;

namespace Nornetix.UI.Droid.Features.LearningGoals;

public class LearningGoalsOrderFragment : BaseViewModelFragmentWithoutCleanup<LearningGoalsOrderViewModel>
{
    /// <summary>
    /// Root view from the inflated layout; the button stack is attached to it directly.
    /// </summary>
    private RelativeLayout mainView;

    /// <summary>
    /// Container inside mainView that hosts the table; only the table is added here.
    /// </summary>
    private LinearLayout content;
    private TableViewConfig<LearningGoalsOrderViewModel.OrderItem> config;
    private ReorderableTableView<LearningGoalsOrderViewModel.OrderItem> table;

    public override View CreateView()
    {
        // Inflated with a null parent, so the fragment's caller is responsible for attaching the
        // returned view.
        mainView = (RelativeLayout) LayoutInflater
            .From(Context).Inflate(Resource.Layout.linear_orders, null);

        content = mainView.FindViewById<LinearLayout>(Resource.Id.content);

        return mainView;
    }

    public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        var saveAndContinueButton =
            new AndroidX.AppCompat.Widget.AppCompatButton(Context)
            .ApplyStyle(Core.Presentation.Common.Styles.ButtonStyle.Primary)
            .BindWith(ViewModel.SaveAndContinueButton, Subscriptions);
        var setToDefaultButton =
            new AndroidX.AppCompat.Widget.AppCompatButton(Context)
            .ApplyStyle(Core.Presentation.Common.Styles.ButtonStyle.Secondary)
            .BindWith(ViewModel.SetToDefaultButton, Subscriptions);
        var customizeByButton =
            new AndroidX.AppCompat.Widget.AppCompatButton(Context)
            .ApplyStyle(Core.Presentation.Common.Styles.ButtonStyle.Secondary)
            .BindWith(ViewModel.CustomizeByButton, Subscriptions);

        // Buttons stack top to bottom as customize, set to default, then save and continue, 16 dp
        // apart.
        var buttons = new VerticalStackView(Context)
        {
            Spacing = 16.Dp(),
            HorizontalMargin = 16.Dp(),
            Items = new View[]
            {
                customizeByButton,
                setToDefaultButton,
                saveAndContinueButton
            }
        };
        // Pins the stack to the bottom-left of mainView at full width, with 16 dp above and below.
        buttons.AddInto(mainView, x => x.WidthOfParent().HeightOfSelf().VerticalMargin(16.Dp()).AtBottomOfParent().AtLeftOfParent());


        Bindings.Add(
            this.SetBinding(() => ViewModel.CurrentCustomization)
                .WhenSourceChanges(() =>
                {
                    // An empty customization leaves any existing table on screen unchanged.
                    if (ViewModel.CurrentCustomization.Any()){
                        Activity.RunOnUiThread(() =>
                        {

                            // Drops the previous table before building a new one, so content never
                            // holds two tables.
                            if (table != null)
                            {
                               
                                table.RemoveFromParent();
                                table = null;
                            }

                            // The header reads "Weekly focus" when CustomizationType is 2 and
                            // "Specialty" for any other value. CreateCell goes through
                            // CrossCutting.Weak.Func rather than capturing this directly.
                            config = new TableViewConfig<LearningGoalsOrderViewModel.OrderItem>
                            {
                                Subscriptions = Subscriptions,

                                Source = ViewModel.CurrentCustomization,

                                CreateCell = CrossCutting.Weak.Func<LearningGoalsOrderFragment, ITableViewCellWithViewModel<LearningGoalsOrderViewModel.OrderItem>>(this, (me) => me.CreateCustomizationItemCell()),

                            }.WithFooter(new FooterCell(Context, 270))
                            .WithHeader(new HeaderCell(Context, ViewModel.Customization.CustomizationType == 2 ? "Weekly focus" : "Specialty", 40));




                            table = new ReorderableTableView<LearningGoalsOrderViewModel.OrderItem>(Context, config)
                                .Make(reorderableTable =>
                                {
                                    // Every completed reorder pushes the new order back through
                                    // ApplyReordering. The subscription is tied to Subscriptions,
                                    // the same scope used by the cells and button bindings.
                                    reorderableTable.Reordered
                                    .Subscribe(_ =>
                                    {
                                        ViewModel.ApplyReordering();
                                    })
                                    .InScopeOf(Subscriptions);


                                });

                            // The table fills the whole content container.
                            table.AddInto(content, x => x.WidthOfParent().HeightOfParent());

                        });

                        
                    }
                })
            ,
            this.SetBinding(() => ViewModel.IsBusy)
                .WhenSourceChanges(SetViewAsBusy)
        );
    }

    ITableViewCellWithViewModel<LearningGoalsOrderViewModel.OrderItem> CreateCustomizationItemCell() =>
            new CustomizationItemCell(Context, Subscriptions);


    /// <summary>
    /// Runs on each IsBusy change and passes the current flag to the root view.
    /// </summary>
    void SetViewAsBusy()
    {
        View.SetBusy(ViewModel.IsBusy);
    }


    /// <summary>
    /// Requires the parent fragment to be a LearningGoalsFragment. With the as cast, any other
    /// parent yields null and the member access throws.
    /// </summary>
    public override LearningGoalsOrderViewModel CreateModelInstance() =>
        (ParentFragment as LearningGoalsFragment).ViewModel.LearningGoalsOrder;
}
