/*
 * Binds a RoundProgressItem to one RecyclerView row made of a title, a circular progress indicator
 * with an optional icon, a radio-style check mark and a colored background view. The constructor
 * looks up the child views and subscribes to the row's click once. Each Update then rewrites every
 * view from the item and stores the item's action, so a recycled row's click runs the action of
 * whichever item was bound to it last. The item's progress type picks one color that is shared by
 * the background view and the checked tint.
 */
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.BusinessLogic.SkillMaster.Skills;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Controls.ProgressIndicator;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Framework.Text;
using System;

namespace Nornetix.UI.Droid.Adapters.TechniqueGuide.Procedure
{
    /// <summary>
    /// Plain values that a caller fills in for one row; a null PercentToShow is drawn as 0, and a
    /// null PictureResource hides the indicator's icon.
    /// </summary>
    public class RoundProgressItem 
    {
        public string Title { get; set; }
        public bool Checked { get; set; }
        public int? PictureResource { get; set; }
        public int? PercentToShow { get; set; }
        public ProgressType ProgressType { get; set; }
        public char? MagicLetter { get; set; }
        public Action ClickAction { get; set; }
    }

	public class RoundProgressItemViewHolder : RecyclerView.ViewHolder
	{
        /// <summary>
        /// Index into the per-type color array in ProgressColorsExt; that entry must hold a hex
        /// color without the leading '#', because Update adds one before parsing.
        /// </summary>
        private const int progressColorPosition = 4;

        private Activity context;
        private TextView title;
        private ExtendedCircleProgressIndicator percentage;
        private AndroidX.AppCompat.Widget.AppCompatRadioButton checkedPicture;
        /// <summary>
        /// Background view that takes the progress type's color on each Update.
        /// </summary>
        public View Line;
        /// <summary>
        /// Replaced on every Update, so it always holds the action of the item bound most recently.
        /// </summary>
        public Action ClickAction;

        public RoundProgressItemViewHolder(Activity context, View itemView) : base(itemView)
        {
            this.context = context;
            checkedPicture = itemView.FindViewById<AndroidX.AppCompat.Widget.AppCompatRadioButton>(Resource.Id.mastery_item);
            title = itemView.FindViewById<TextView>(Resource.Id.mastery_item_title);
            percentage = itemView.FindViewById<ExtendedCircleProgressIndicator>(Resource.Id.progress_circle);
            Line = itemView.FindViewById(Resource.Id.constraintLayout);
            // Subscribed only here, not in Update, so rebinding a recycled row never stacks
            // handlers.
            itemView.Click += ItemView_Click;
        }

        public void Update(RoundProgressItem item)
        {
            title.Text = item.Title;

            // Only a non-null resource id is resolved to a drawable; otherwise the icon is
            // switched off rather than left from the previously bound item.
            if (item.PictureResource != null)
            {
                percentage.ShowDrawable = true;
                percentage.ProgressIconDrawable = ContextCompat.GetDrawable(context, (int)item.PictureResource);
            }
            else percentage.ShowDrawable = false;

            Line.SetBackgroundColor(Android.Graphics.Color.ParseColor("#" + ProgressColorsMap.ProgressColorsExt[item.ProgressType][progressColorPosition]));
            percentage.SetProgress(item.PercentToShow ?? 0, item.ProgressType);

            checkedPicture.Checked = item.Checked;

            // The first state set that matches wins: a checked button gets the progress color, and
            // the empty set matches every other state and gives white.
            int[][] states = new int[][]
                {
                    new int[] { Android.Resource.Attribute.StateChecked },
                    new int[] { }
                };

            int[] colors = new int[]
            {
                (int)Android.Graphics.Color.ParseColor("#" + ProgressColorsMap.ProgressColorsExt[item.ProgressType][progressColorPosition]),
                (int)Android.Graphics.Color.White
            };

            // From API 21 the widget's own ButtonTintList is used; older levels go through the
            // AppCompat support property instead.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
                checkedPicture.ButtonTintList = new Android.Content.Res.ColorStateList(states, colors);
            else
                checkedPicture.SupportButtonTintList = new ColorStateList(states, colors);

            ClickAction = item.ClickAction;
        }

        /// <summary>
        /// Runs the action that the latest Update stored.
        /// </summary>
        void ItemView_Click(object sender, EventArgs e)
        {
            ClickAction();
        }
    }
}
