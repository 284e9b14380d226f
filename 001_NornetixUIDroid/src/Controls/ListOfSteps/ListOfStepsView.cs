/*
 * Builds a horizontally scrolling row of step cells for a list-of-steps view model and keeps the
 * row in step with the model. Initialize creates one StepCell per step, in order. It ties each
 * cell's unlock state to the step's completion and forced-enable streams. It then follows the
 * model's current step, selecting that cell, deselecting the others and scrolling to it. A tap
 * goes back to the model through Set only when the cell may be navigated to. All subscriptions go
 * into the caller's CompositeDisposable.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Common.ListOfSteps;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Controls.ListOfSteps
{
    /// <summary>
    /// A horizontal row of step cells (title and subtitle) for a list-of-steps view model: the
    /// current step is selected, a tap on a step that was visited, completed or forced enabled
    /// sets it as the current one. Cells are cellWidth dp wide.
    /// </summary>
    public class ListOfStepsView<T> : FrameLayout where T : IStepItemViewModel
    {
        /// <summary>
        /// Cell height in dp; it is also given out as EstimatedHeight.
        /// </summary>
        private const int CellHeight = 56;

        protected ListOfStepsView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ListOfStepsView(Context context) : base(context)
        {
        }

        public ListOfStepsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ListOfStepsView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ListOfStepsView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public ListOfStepsView(
            Context context, IListOfStepsViewModel<T> vm, CompositeDisposable subscriptions,
            ListOfStepStyle style = null, float cellWidth = 87f) : base(context)
        {
            Initialize(context, vm, subscriptions, style, cellWidth);
        }

        public DevicePoint EstimatedHeight => CellHeight.Dp();

        public void Initialize(Context context, IListOfStepsViewModel<T> vm, CompositeDisposable subscriptions,
            ListOfStepStyle style = null, float cellWidth = 87f)
        {
            style ??= ListOfStepsStyles.Default;
            // Clears any earlier build, so Initialize can be called again on the same view.
            RemoveAllViews();

            var row = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            var scroll = new HorizontalScrollView(context);
            // The row wraps its content inside the scroll view. With the default 87 dp cells, five
            // steps make a 435 dp row, which scrolls when it is wider than the view.
            scroll.AddView(row, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent));
            AddView(scroll, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

            var cells = new List<StepCell>();
            var index = 0;
            foreach (var step in vm.Steps)
            {
                // ++index numbers steps from 1, so the first untitled step reads Step 1.
                var cell = new StepCell(context, step, ++index, style);
                cells.Add(cell);
                row.AddView(cell, new LinearLayout.LayoutParams(cellWidth.Dp().Px, ViewGroup.LayoutParams.MatchParent));
                cell.Click += (_, _) =>
                {
                    // Checked at tap time, so a step that was unlocked or selected after the build
                    // can be tapped.
                    if (cell.CanNavigate)
                        vm.Set(step);
                };
                // CombineLatest emits only once both streams have emitted, so until then the cell
                // stays locked.
                step.IsCompleted.CombineLatest(step.ForceEnabledForNavigation, (completed, forced) => completed || forced)
                    .Subscribe(enabled => cell.Unlocked = enabled)
                    .InScopeOf(subscriptions);
            }

            // The handler restyles cells, so updates are moved to the main thread.
            vm.Current
                .ObserveOnMainThread()
                .Subscribe(current =>
                {
                    foreach (var cell in cells)
                    {
                        cell.Select(ReferenceEquals(cell.Step, current));
                        // Only the cell that has just become selected scrolls the row, bringing
                        // its left edge to the view's left.
                        if (cell.State.Equals(ISelectionState.NowSelected))
                            scroll.SmoothScrollTo(cell.Left, 0);
                    }
                })
                .InScopeOf(subscriptions);
        }

        private class StepCell : LinearLayout
        {
            private readonly ListOfStepStyle style;
            private readonly TextView title;
            private readonly TextView subtitle;

            public StepCell(Context context, T step, int number, ListOfStepStyle style) : base(context)
            {
                this.style = style;
                Step = step;
                Orientation = Orientation.Vertical;
                SetGravity(GravityFlags.Center);
                Clickable = true;

                title = new TextView(context) { Text = step.Description?.Title ?? $"Step {number}" };
                subtitle = new TextView(context) { Text = step.Description?.Subtitle };
                // Only the two text styles fall back to the defaults. The background style and the
                // text colours come from the given style as they are.
                title.ApplyStyle(style.StepDescriptionTitle ?? ListOfStepsStyles.Default.StepDescriptionTitle);
                subtitle.ApplyStyle(style.StepDescriptionSubtitle ?? ListOfStepsStyles.Default.StepDescriptionSubtitle);
                AddView(title);
                AddView(subtitle);
                Select(false);
            }

            public T Step { get; }

            public ISelectionState State { get; private set; } = ISelectionState.NeverSelected;

            public bool Unlocked { get; set; }

            /// <summary>
            /// A step can be navigated to when it is unlocked or its state is anything other than
            /// NeverSelected.
            /// </summary>
            public bool CanNavigate => Unlocked || !State.Equals(ISelectionState.NeverSelected);

            public void Select(bool selected)
            {
                State = State.Set(selected);
                this.ApplyStyle(style.HeaderItemBackgroundStyle.GetBy(State));
                var color = (selected ? style.StepDescriptionTextColorSelected : style.StepDescriptionTextColorNormal).AndroidColor();
                title.SetTextColor(color);
                subtitle.SetTextColor(color);
            }
        }
    }
}
