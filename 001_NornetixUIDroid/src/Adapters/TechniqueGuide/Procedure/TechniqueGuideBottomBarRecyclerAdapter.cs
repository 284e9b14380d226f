/*
 * Builds the bar's items once, in the constructor, from the skill's user actions and the user's
 * permissions, keyed by display position. RecyclerView then binds each position to its item and
 * gives every cell an equal share of the width left after fixed side spaces. Tap handlers are
 * closures that either open the shared pop-up for an action type or navigate to the skill's
 * videos.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Controls.ContentPopUps;
using Nornetix.UI.Droid.Helpers;

using _RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace Nornetix.UI.Droid.Adapters.TechniqueGuide.Procedure
{
    /// <summary>
    /// Bottom bar of round progress items, one per user action the skill offers, plus a
    /// self-mastery item; each tap opens the matching pop-up, the video item the skill's videos.
    /// </summary>
    internal class TechniqueGuideBottomBarRecyclerAdapter : _RecyclerView.Adapter
    {
        private Activity context;
        private SkillViewModel model;
        /// <summary>
        /// Keys run 0, 1, 2… in the order items are added, so a skipped action leaves no gap and
        /// each key equals its adapter position.
        /// </summary>
        private Dictionary<int, RoundProgressItem> items;
        /// <summary>
        /// May be null; taps on pop-up items then do nothing.
        /// </summary>
        private ContentPopUps<ProcedureSkillUserActionTypeEnum> popUps;

        public TechniqueGuideBottomBarRecyclerAdapter(Activity techniqueGuideProcedureActivity, SkillViewModel model, ContentPopUps<ProcedureSkillUserActionTypeEnum> popUps)
        {
            this.items = new Dictionary<int, RoundProgressItem>();
            this.context = techniqueGuideProcedureActivity;
            this.model = model;
            this.popUps = popUps;

            // Next free position; each added item takes it and increments it, so items keep the
            // order steps, video, articles, quiz, self-mastery.
            var i = 0;
            // An action the skill lacks (the indexer returns null) gets no item; for every item
            // Checked also needs the own-task progress permission, and steps and quiz show a full
            // ring with an icon.
            if(model[ProcedureSkillUserActionTypeEnum.ReadSteps]!=null)
                this.items.Add(i++,
                    new RoundProgressItem
                    {
                        Title = Localizer.Localize("TGActionSteps"),
                        PercentToShow = 100,
                        ProgressType = ProgressType.Tasks,
                        Checked = model.UserHasPermission(UserPermission.ViewOwnTaskProgressStatus) && model[ProcedureSkillUserActionTypeEnum.ReadSteps].Completed,
                        PictureResource = Resource.Drawable.Cell_Icon_TQItem_steps,
                        ClickAction = OpenRespectfulTab(ProcedureSkillUserActionTypeEnum.ReadSteps)
                    });

            // The video item shows its real progress only with the video status permission,
            // otherwise 0, and opens the videos screen for the skill id instead of a pop-up.
            if (model[ProcedureSkillUserActionTypeEnum.WatchVideo] != null)
                this.items.Add(i++,
                    new RoundProgressItem
                    {
                        Title = Localizer.Localize("TGActionVideo"),
                        PercentToShow = model.UserHasPermission(UserPermission.ViewVideoSelfMasteryStatus) ? model[ProcedureSkillUserActionTypeEnum.WatchVideo]?.Progress??0 : 0,
                        ProgressType = ProgressType.Tasks,
                        Checked = model.UserHasPermission(UserPermission.ViewOwnTaskProgressStatus) && model[ProcedureSkillUserActionTypeEnum.WatchVideo].Completed,
                        ClickAction = () => ObjectFactory.Instance.Get<INavigationService>().ShowTechniqueGuideSkillVideos(model.Skill.Id)
                    });

            if (model[ProcedureSkillUserActionTypeEnum.ReadArticles] != null)
                this.items.Add(i++,
                new RoundProgressItem
                {
                    Title = Localizer.Localize("TGActionArticles"),
                    PercentToShow = model.UserHasPermission(UserPermission.ViewEvidenceSelfMasteryStatus) ?  model[ProcedureSkillUserActionTypeEnum.ReadArticles]?.Progress??0 : 0,
                    ProgressType = ProgressType.Tasks,
                    Checked = model.UserHasPermission(UserPermission.ViewOwnTaskProgressStatus) && model[ProcedureSkillUserActionTypeEnum.ReadArticles].Completed,
                    ClickAction = OpenRespectfulTab(ProcedureSkillUserActionTypeEnum.ReadArticles)
                });

            if (model[ProcedureSkillUserActionTypeEnum.TakeQuiz] != null)
                this.items.Add(i++,
                    new RoundProgressItem
                    {
                        Title = Localizer.Localize("TGActionTakeQuiz"),
                        PercentToShow = 100,
                        ProgressType = ProgressType.Tasks,
                        Checked = model.UserHasPermission(UserPermission.ViewOwnTaskProgressStatus) && model[ProcedureSkillUserActionTypeEnum.TakeQuiz].Completed,
                        PictureResource = Resource.Drawable.Cell_Icon_TQItem_quiz,
                        ClickAction = OpenRespectfulTab(ProcedureSkillUserActionTypeEnum.TakeQuiz)
                    });

            // Self-mastery appears even without its action when the user may view self-mastery
            // status; its percent then falls back to the skill's overall progress, and Checked
            // compares with true because the action may be null.
            if (model[ProcedureSkillUserActionTypeEnum.SelfMastery] != null || model.UserHasPermission(UserPermission.ViewTechinqueGuideSelfMasteryStatus))
                this.items.Add(i++,
                    new RoundProgressItem
                    {
                        Title = Localizer.Localize("TGActionSelfmastery"),
                        PercentToShow = model[ProcedureSkillUserActionTypeEnum.SelfMastery]?.Progress??model.Progress,
                        ProgressType = ProgressType.Self,
                        Checked = model.UserHasPermission(UserPermission.ViewOwnTaskProgressStatus) && model[ProcedureSkillUserActionTypeEnum.SelfMastery]?.Completed == true,
                        ClickAction = OpenRespectfulTab(ProcedureSkillUserActionTypeEnum.SelfMastery)
                    });
        }

        public override int ItemCount => items.Keys.Count;

        /// <summary>
        /// Positions index the dictionary directly.
        /// </summary>
        public override void OnBindViewHolder(_RecyclerView.ViewHolder holder, int position)
        {
            ((RoundProgressItemViewHolder)holder).Update(items[position]);
        }

        /// <summary>
        /// Every cell gets the same width: the parent's measured width minus the fixed letter space
        /// and, when evaluation can be requested, the request button space, divided by the item
        /// count. For example, with 1080 px, spaces converting to 135 and 150 px and 5 items, each
        /// cell is (1080-135-150)/5 = 159 px.
        /// </summary>
        public override _RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = context.LayoutInflater.Inflate(Resource.Layout.Control_TQEProgressItem, parent, false);

            var lp = itemView.LayoutParameters;
            var screenWidth = parent.MeasuredWidth;
            var resultWidth = screenWidth - SizeConverter.DpToPx(MagicLetterWidth) - (model.CanRequestEvaluation ? SizeConverter.DpToPx(RequestMSEWidth) : 0);
            lp.Width = resultWidth / ItemCount;
            itemView.LayoutParameters = lp;

            return new RoundProgressItemViewHolder(context, itemView);
        }

        /// <summary>
        /// Returns a closure rather than opening now, so the pop-up opens on tap; each item
        /// captures its own type.
        /// </summary>
        private Action OpenRespectfulTab(ProcedureSkillUserActionTypeEnum type)
        {
            return () => popUps?.Open(type);
        }

        /// <summary>
        /// Widths in dp, converted with SizeConverter.DpToPx before being subtracted from the bar
        /// width.
        /// </summary>
        static int MagicLetterWidth = 45;
        static int RequestMSEWidth = 50;
    }

}
