/*
 * Overlays a green check box on the top-right corner of a list cell for a multi-select live
 * search. It exposes the cell's index stream through Index, and BehaviorFor pairs the view with a
 * MultiselectLifeSearchFieldViewModel<T> in a BehaviorSet.
 */
using System;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Colors;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using static Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters.LayoutParametersExtensions;
using Math = System.Math;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;

public class CheckmarkView<T> : global::Android.Widget.RelativeLayout, IBindable<CheckmarkView<T>, MultiselectLifeSearchFieldViewModel<T>> {
    private readonly IIndexedView cell;

    public CheckmarkView(Context context, Android.Views.View cell) : base(context) {
        // Index is read from the cell's CurrentIndex, so any cell that isn't an IIndexedView fails
        // here with a RalvatiaException naming its type.
        if (cell is not IIndexedView) {
            throw new RalvatiaException($"CheckmarkView cell requires to be IIndexedView, but {cell.GetType().Name} does not implement it.");
        }

        // Only the index contract is kept; the cell itself is never added to this layout.
        this.cell = cell.CastTo<IIndexedView>();
        Button = new AppCompatCheckBox(context) {
            ButtonTintList = new DroidColorList(
                "#28B589".ToColor(),
                "#28B589".ToColor()
            ).ToColorList(),
            Background = new global::Android.Graphics.Drawables.ColorDrawable(ColorGuide.White.WithAlpha(0.3f).AndroidColor()),
            Focusable = false,
            FocusableInTouchMode = false,
            Clickable = false,
            ScaleX = 1.4f,
            ScaleY = 1.4f
        };
        // The box keeps its own measured size, placed 4 dp in from the right and top edges; the
        // 1.4 scale enlarges it only when drawn.
        Button.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().AtRightOfParent(4.Dp()).AtTopOfParent(4.Dp()));
    }

    public IObservable<int> Index => cell.CurrentIndex;

    public AppCompatCheckBox Button { get; }

    public BehaviorSet<MultiselectLifeSearchFieldViewModel<T>, CheckmarkView<T>> BehaviorFor(MultiselectLifeSearchFieldViewModel<T> viewModel) {
        return new BehaviorSet<MultiselectLifeSearchFieldViewModel<T>, CheckmarkView<T>>(viewModel, this);
    }
}
