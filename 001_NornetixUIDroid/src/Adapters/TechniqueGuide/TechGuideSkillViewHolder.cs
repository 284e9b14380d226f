/*
 * Binds one skill row of the technique guide: symbol with a trailing dot, level label, name, task
 * and self-mastery progress rings, and a points badge, plus matching preview copies in
 * SpecialitiesMasteryHolder. Each block shows only when the view model grants the matching
 * permission and is hidden otherwise. Tapping the surface opens the skill screen through the
 * navigation service, using the Section and SkillIndex set on the holder and the view model from
 * the last Update, so Update must run before a tap.
 */
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Controls.ProgressIndicator;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers.ViewHelpers;

namespace Nornetix.UI.Droid.Adapters.TechniqueGuide;

public class TechGuideSkillViewHolder : Java.Lang.Object
{
    private readonly TextView headerTitle;
    private readonly TextView levelLetter;
    private readonly SpecialitiesMasteryHolder previewHolder;
    private readonly ExtendedCircleProgressIndicator progressIndicator;
    private readonly ExtendedCircleProgressIndicator smProgressIndicator;
    private readonly TextView magicLetter;
    private readonly View magicLetterFrame;
    private readonly View surface;
    /// <summary>
    /// Kept from the last Update so the click handler can pass it on.
    /// </summary>
    private TechniqueGuideViewModel viewModel;

    public TechGuideSkillViewHolder(View itemView)
    {
        headerTitle = itemView.FindViewById<TextView>(Resource.Id.temp);
        progressIndicator = itemView.FindViewById<ExtendedCircleProgressIndicator>(Resource.Id.progress_indicator);
        smProgressIndicator = itemView.FindViewById<ExtendedCircleProgressIndicator>(Resource.Id.progress_indicator_sm);
        magicLetter = itemView.FindViewById<TextView>(Resource.Id.magic_letter);
        magicLetterFrame = itemView.FindViewById<View>(Resource.Id.magic_letter_frame);
        levelLetter = itemView.FindViewById<TextView>(Resource.Id.level_letter);
        surface = itemView.FindViewById(Resource.Id.surface);

        previewHolder = new SpecialitiesMasteryHolder(itemView);

        // The handler is attached once in the constructor, not on each bind, so rebinding a reused
        // holder adds no extra subscriptions.
        surface.Click += SwipeLayout_Click;
    }

    public int Section { get; set; }

    public int SkillIndex { get; set; }

    void SwipeLayout_Click(object sender, EventArgs e)
    {
        // SkillIndex is passed plus one, so index 0 reaches the skill screen as 1.
        ObjectFactory.Instance
                     .Get<INavigationService>()
                     .ShowTechniqueGuideSkill(viewModel, Section, SkillIndex + 1);
    }

    public void Update(Skill skill, TechniqueGuideViewModel viewModel)
    {
        this.viewModel = viewModel;
        levelLetter.Text = skill.Symbol + ".";

        // The magic letter shows the level, for example L2 for level 2, while the level letter
        // shows the symbol followed by a dot.
        magicLetter.Text = $"L{skill.Level}";
        headerTitle.Text = skill.Name;
        if (viewModel.UserHasPermission(UserPermission.ViewOwnTaskProgressStatus))
        {
            progressIndicator?.SetProgress(
            skill?.TaskProgress,
            ProgressType.Tasks,
            null,
            ViewStates.Gone);
            // The preview maps a progress value to a step count of at least 1: 45 gives ceil(2.25)
            // = 3, and anything from 0 to 20 gives 1.
            previewHolder.ProgressIndicatorPreview
                ?.SetProgressPercent(
                    skill?.TaskProgress,
                    ProgressType.Tasks,
                    prog => Math.Max(1, (int)Math.Ceiling(prog / 20.0)),
                    ViewStates.Gone,
                    true);
        }
        else
        {
            // Gone rather than Invisible collapses the space when the permission is missing.
            progressIndicator.Visibility = ViewStates.Gone;
            previewHolder.ProgressIndicatorPreview.Visibility = ViewStates.Gone;
        }

        if (viewModel.UserHasPermission(UserPermission.ViewTechinqueGuideSelfMasteryStatus))
        {
            smProgressIndicator?.SetProgress(
                    skill?.SmProgress,
                    ProgressType.Self,
                    null,
                    ViewStates.Gone);
            previewHolder
            ?.SmProgressIndicatorPreview
            ?.SetProgressPercent(
                    skill?.SmProgress,
                    ProgressType.Self,
                    prog => Math.Max(1, (int)Math.Ceiling(prog / 20.0)),
                    ViewStates.Gone,
                    true);
        }
        else
        {
            smProgressIndicator.Visibility = ViewStates.Gone;
            previewHolder.SmProgressIndicatorPreview.Visibility = ViewStates.Gone;
        }

        // The same self-mastery permission also gates the points badge and the letter, both styled
        // by the shared icon styling.
        if (viewModel.UserHasPermission(UserPermission.ViewTechinqueGuideSelfMasteryStatus))
        {
            previewHolder.PointsPreview.Visibility = ViewStates.Visible;
            magicLetter.Visibility = ViewStates.Visible;
            TechGuideSkillIconViewHolder.SetSkillSymbolUI(skill, magicLetter, viewModel);
            TechGuideSkillIconViewHolder.SetSkillSymbolUI(skill, previewHolder.PointsPreview as TextView, viewModel);
        }
        else
        {
            previewHolder.PointsPreview.Visibility = ViewStates.Gone;
            magicLetter.Visibility = ViewStates.Gone;
        }

        // The frame copies the letter's visibility, so it appears and disappears with it.
        magicLetterFrame.Visibility = magicLetter.Visibility;

        // The preview holder is reset last, after every field above is bound.
        previewHolder.Reset();
    }
}
