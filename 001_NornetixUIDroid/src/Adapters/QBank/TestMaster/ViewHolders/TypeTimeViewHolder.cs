/*
 * Drives a two-button toggle in a parent row that chooses whether tests are grouped by type or by
 * time. The holder keeps its own copy of the grouping, starting from the constructor argument. A
 * tap on the unselected button flips that copy, notifies the listener and repaints both buttons
 * through SetSwitchColors. Other taps fall through to the base row handling. The constructor does
 * not call SetSwitchColors, so the binder must call it to show the initial state.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.TestMaster;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ViewHolders;
using Nornetix.UI.Droid.Features.QBank;
using XamDroid.ExpandableRecyclerView;
using Color = Android.Graphics.Color;
using View = Android.Views.View;

namespace Nornetix.UI.Droid.Adapters.QBank.TestMaster.ViewHolders
{
    public class TypeTimeViewHolder : ParentViewHolder
    {
        private readonly Context context;
        /// <summary>
        /// Not readonly because OnClick changes it, so the value can drift from the one passed in.
        /// </summary>
        private TestsGroupingType groupingType;

        public TypeTimeViewHolder(View itemView, Context context, TestsGroupingType groupingType) : base(itemView)
        {
            this.context = context;
            this.groupingType = groupingType;

            TypeButton = itemView.FindViewById<Button>(Resource.Id.button_type);
            TimeButton = itemView.FindViewById<Button>(Resource.Id.button_time);

            // Both buttons route their clicks to the OnClick override below.
            TypeButton.SetOnClickListener(this);
            TimeButton.SetOnClickListener(this);
        }

        public Button TypeButton { get; }

        public Button TimeButton { get; }

        public ITypeTimeClickListener TypeTimeClickListener { get; set; }

        /// <summary>
        /// Only ByType counts as type grouping; any other value selects the time
        /// button.
        /// </summary>
        public bool IsGroupingByType => groupingType == TestsGroupingType.ByType;

        /// <summary>
        /// The selected button gets the primary colour and white text, and the other gets grey with
        /// dark grey text. Each background is cast to GradientDrawable, so both buttons need a
        /// shape background for the cast to succeed.
        /// </summary>
        public void SetSwitchColors()
        {
            var selectedColor = new Color(AndroidX.Core.Content.ContextCompat.GetColor(context, Resource.Color.color_button_primary));
            var unselectedColor = new Color(AndroidX.Core.Content.ContextCompat.GetColor(context, Resource.Color.color_button_grey));

            ((GradientDrawable) TypeButton.Background).SetColor(IsGroupingByType ? selectedColor : unselectedColor);
            ((GradientDrawable) TimeButton.Background).SetColor(IsGroupingByType ? unselectedColor : selectedColor);

            TypeButton.SetTextColor(IsGroupingByType ? Color.White : Color.ParseColor("#666666"));
            TimeButton.SetTextColor(IsGroupingByType ? Color.ParseColor("#666666") : Color.White);
        }

        public override void OnClick(View v)
        {
            // For example, when grouping by time and Type is tapped, the state becomes ByType, the
            // listener receives ByType and the colours swap.
            if (v == TypeButton && !IsGroupingByType)
            {
                groupingType = TestsGroupingType.ByType;
                TypeTimeClickListener?.OnTypeTimeClick(groupingType);
                SetSwitchColors();
                return;
            }

            if (v == TimeButton && IsGroupingByType)
            {
                groupingType = TestsGroupingType.ByTime;
                TypeTimeClickListener?.OnTypeTimeClick(groupingType);
                SetSwitchColors();
                return;
            }

            // A tap on the already selected button reaches this point, so it sends no
            // notification.
            base.OnClick(v);
        }
    }
}
