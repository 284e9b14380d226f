/*
 * Makes a radio group look like a segmented bar. Each title becomes an equal-width radio button
 * with its radio circle hidden. The tint paints the checked segment's background and the other
 * segments' text. SetSegments rebuilds the buttons and ApplyTint restyles whatever buttons exist,
 * so the tint can be set before or after the segments.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Controls
{
    /// <summary>
    /// A row of segments, one radio button each; SelectedIndex is the checked segment, -1 for none.
    /// TintColor colours the checked segment and the text of the others.
    /// </summary>
    public class SegmentedControl : RadioGroup
    {
        /// <summary>
        /// Stays black until TintColor is set.
        /// </summary>
        private Color tintColor = Color.Black;

        public SegmentedControl(Context context) : base(context)
        {
            Orientation = Orientation.Horizontal;
        }

        public SegmentedControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Horizontal;
        }

        protected SegmentedControl(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Color TintColor
        {
            get => tintColor;
            set
            {
                tintColor = value;
                ApplyTint();
            }
        }

        public int SelectedIndex
        {
            get => this.GetCheckedButtonIndex();
            set => this.CheckButtonAt(value);
        }

        /// <summary>
        /// Replaces the segments with one per title, none checked.
        /// </summary>
        public void SetSegments(string[] titles)
        {
            // Clearing the check first means the group holds no checked id for a button that is
            // about to be removed.
            ClearCheck();
            RemoveAllViews();
            foreach (var title in titles)
            {
                // A RadioGroup tracks its checked button by view id, so each segment needs a
                // generated id of its own.
                var segment = new RadioButton(Context)
                {
                    Id = View.GenerateViewId(),
                    Text = title,
                    Gravity = GravityFlags.Center,
                };
                // An empty state list draws nothing, which hides the radio circle and leaves only
                // the text.
                segment.SetButtonDrawable(new StateListDrawable());
                // A width of 0 with weight 1 shares the row equally, so three segments each take a
                // third.
                AddView(segment, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1));
            }
            ApplyTint();
        }

        private void ApplyTint()
        {
            foreach (var segment in this.Children().OfType<RadioButton>())
            {
                var background = new StateListDrawable();
                // Only the checked state gets a drawable, so unchecked segments have no
                // background.
                background.AddState(new[] { Android.Resource.Attribute.StateChecked }, new ColorDrawable(tintColor));
                segment.Background = background;
                // The first matching state wins. Checked text is white on the tint, and the empty
                // state set matches every other case, giving text in the tint colour.
                segment.SetTextColor(new Android.Content.Res.ColorStateList(
                    new[] { new[] { Android.Resource.Attribute.StateChecked }, new int[0] },
                    new int[] { Color.White, tintColor }));
            }
        }
    }
}
