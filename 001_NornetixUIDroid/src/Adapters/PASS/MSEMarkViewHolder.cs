/*
 * Binds a CriterionScoringModel to a row with a title, a description, a radio group of marks and a
 * horizontal pager of hint cards, keeping the checked radio, the pager position and the model's
 * SelectedScoreIndex in step. UpdateData(object), called through IGradeViewHolder, moves the
 * PropertyChanged subscription to the new model, builds a hints adapter from its scores and jumps
 * to the selected index without animation. After that, checking a radio or scrolling the pager
 * writes the index into the model. Any property change on the model applies the index again with
 * animation and refreshes the expanded state. Read-only models disable the radios and horizontal
 * scrolling.
 */
using System;
using System.ComponentModel;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Evalmaster;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Adapters.PASS
{
    public class MSEMarkViewHolder : RecyclerView.ViewHolder, GradeEvaluationAdapter.IGradeViewHolder, ViewTreeObserver.IOnScrollChangedListener
    {
        /// <summary>
        /// The model currently bound; recycled holders replace it in UpdateData, which also moves
        /// the event subscription.
        /// </summary>
        CriterionScoringModel model;

        private TextView title, description;
        private PagerRecyclerView markHints;
        private ImageView hideTips;
        private RadioGroup marks;
        /// <summary>
        /// Kept in a field so the scroll handler can ask which card is fully visible and UpdateData
        /// can toggle scrolling.
        /// </summary>
        private CustomLinearLayoutManager layoutManager;

        public MSEMarkViewHolder(View itemView) : base(itemView)
        {
            this.title = itemView.FindViewById<TextView>(Resource.Id.mseTitle);
            this.description = itemView.FindViewById<TextView>(Resource.Id.mseDescription);
            this.marks = itemView.FindViewById<RadioGroup>(Resource.Id.marks);
            this.markHints = itemView.FindViewById<PagerRecyclerView>(Resource.Id.markHints);

            layoutManager = new CustomLinearLayoutManager(itemView.Context, LinearLayoutManager.Horizontal, false);
            this.markHints.SetLayoutManager(layoutManager);
            this.hideTips = itemView.FindViewById<ImageView>(Resource.Id.hideTips);

            // View.ScrollChange needs API level 23 (M); older devices get scroll notices through
            // the view tree observer, which calls OnScrollChanged.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.M)
            {
                ((View) this.markHints).ScrollChange += MarkHints_ScrollChange;
            }
            else
            {
                this.markHints.ViewTreeObserver.AddOnScrollChangedListener(this);
            }
            
            ((View) this.hideTips).Click += HideTips_Click;
            this.marks.CheckedChange += Marks_CheckedChange;
        }


        /// <summary>
        /// Turns a pager scroll into a selection: the first card that is fully visible becomes the
        /// selected score.
        /// </summary>
        private void MarkHints_ScrollChange(object sender, Android.Views.View.ScrollChangeEventArgs e)
        {
            if (((View) this.markHints).Visibility == ViewStates.Gone) return;;
            var currentPosition = layoutManager.FindFirstCompletelyVisibleItemPosition();

            // FindFirstCompletelyVisibleItemPosition returns -1 while no card is fully visible,
            // mid-swipe for example, so negative positions are ignored. Skipping an unchanged
            // index stops the scroll, the radio and the model from setting each other again in a
            // loop.
            if (currentPosition != model.SelectedScoreIndex && currentPosition >= 0)
            {
                model.SelectedScoreIndex = currentPosition;
            }
        }
        
        /// <summary>
        /// Reacts to every model property, whatever its name, so a toggle of Expanded also scrolls
        /// again, with animation.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetCurrentIndexes(true);
            SetTipsVisibility();
        }


        /// <summary>
        /// The animated path is used for live changes; the non-animated path puts a freshly bound
        /// row straight on the right card.
        /// </summary>
        private void SetCurrentIndexes(bool animated)
        {
            this.marks.CheckButtonAt(model.SelectedScoreIndex);
            
            if (animated)
            {
                this.markHints.SmoothScrollToPosition(model.SelectedScoreIndex);
            }
            else
            {
                this.markHints.ScrollToPosition(model.SelectedScoreIndex);
            }
        }

        /// <summary>
        /// Checking a mark writes its index into the model, and the model's change event then
        /// scrolls the pager to the matching hint.
        /// </summary>
        private void Marks_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            this.model.SelectedScoreIndex = this.marks.GetCheckedButtonIndex();
        }

        private void HideTips_Click(object sender, EventArgs e)
        {
            // Expanding or collapsing goes through the model's Toggle command, and the view
            // follows through Model_PropertyChanged.
            this.model?.Toggle.Execute();
        }

        /// <summary>
        /// Description and hints show only while the model is Expanded, and the arrow icon points
        /// up when expanded and down when collapsed.
        /// </summary>
        private void SetTipsVisibility()
        {
            this.description.Visibility = this.model.Expanded ? ViewStates.Visible : ViewStates.Gone;
            ((View)this.markHints).Visibility = this.model.Expanded ? ViewStates.Visible : ViewStates.Gone;

            this.hideTips.SetImageResource(this.model.Expanded
                                                   ? Resource.Drawable.ico_ougtline_arrow_up
                                                   : Resource.Drawable.ico_ougtline_arrow_down);
        }

        private void UpdateData(CriterionScoringModel model)
        {
            if (this.model != null)
            {
                // Unsubscribing from the old model keeps it from driving this holder after the
                // view has been recycled for another row.
                this.model.PropertyChanged -= this.Model_PropertyChanged;
            }
            this.model = model;
            this.model.PropertyChanged += this.Model_PropertyChanged;

            this.title.Text = model.Definition?.Title;
            this.description.Text = model.Definition?.Description;
            // For read-only models both swiping the hints and picking a mark are turned off, so
            // the selection cannot change from this row.
            this.layoutManager.SetHorizontallyScrollEnabled(!model.IsReadOnly);
            SetRadioState(!model.IsReadOnly);
            var adapter = new MSEHintsAdapter(model.Scores);
            this.markHints.SetAdapter(adapter);

            SetCurrentIndexes(false);
            SetTipsVisibility();
        }

        public void OnScrollChanged()
        {
            MarkHints_ScrollChange(null, null);
        }

        private void SetRadioState(bool isEnabled)
        {
            foreach (var item in this.marks.Children())
            {
                item.Enabled = isEnabled;
            }
        }

        /// <summary>
        /// Lets the holder lock horizontal scrolling; until SetHorizontallyScrollEnabled is called,
        /// the base layout manager decides.
        /// </summary>
        class CustomLinearLayoutManager : LinearLayoutManager
        {
            bool? canScrollHorizontally;

            public CustomLinearLayoutManager(Android.Content.Context context, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
            {
            }

            public void SetHorizontallyScrollEnabled(bool canScroll)
            {
                this.canScrollHorizontally = canScroll;
            }

            public override bool CanScrollHorizontally()
            {
                return this.canScrollHorizontally.HasValue
                        ? this.canScrollHorizontally.Value
                        : base.CanScrollHorizontally();
            }
        }

        /// <summary>
        /// Entry point for the grade adapter, which passes data untyped; anything other than a
        /// CriterionScoringModel throws an InvalidCastException.
        /// </summary>
        public void UpdateData(object data)
        {
            this.UpdateData((CriterionScoringModel)data);
        }
    }
}
