/*
 * Draws a skill's symbol as a small coloured box in a RecyclerView, larger for the selected skill.
 * SetSkillSymbolUI is public and static so other holders reuse the same styling on any TextView: a
 * status drawable tinted by level or sub-status, a text colour, and a parent background.
 * GetStatusImage maps a status to a drawable named after it. Update combines the text, the styling
 * and the box size.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Adapters.TechniqueGuide;

public class TechGuideSkillIconViewHolder : RecyclerView.ViewHolder
{
    private readonly TextView magicLetter;

    public TechGuideSkillIconViewHolder(View itemView) : base(itemView)
    {
        magicLetter = itemView.FindViewById<TextView>(Resource.Id.magic_letter);
    }

    public virtual void Update(Skill skill, TechniqueGuideViewModel viewModel, bool isSelectedSkill = false)
    {
        magicLetter.Text = skill.Symbol;
        SetSkillSymbolUI(skill, magicLetter, viewModel);
        UpdateBoxSize(magicLetter, isSelectedSkill);
    }

    private void UpdateBoxSize(View boxView, bool isSelectedSkill)
    {
        // Selected boxes are 33dp square with 18sp text; others are 25dp square with 14sp text.
        var size = isSelectedSkill ? SizeConverter.DpToPx(33) : SizeConverter.DpToPx(25);
        var textSize = 14;
        if (isSelectedSkill)
        {
            textSize = 18;
        }

        var layoutParams = boxView.LayoutParameters;
        // Only the width is compared, so a box already at the right size skips the layout change;
        // the text size is set only in this branch, so it changes together with the box size.
        if (layoutParams.Width != size)
        {
            layoutParams.Width = size;
            layoutParams.Height = size;

            boxView.LayoutParameters = layoutParams;
            boxView.Invalidate();

            magicLetter.TextSize = textSize;
        }
    }

    public static void SetSkillSymbolUI(Skill viewModel, TextView item,
        TechniqueGuideViewModel tgModel)
    {
        var context = item.Context;
        // When status display is off, NotAttempted is passed instead of the real status, so every
        // box gets the not-attempted drawable.
        var backResource = GetStatusImage(
            context,
            tgModel.ShowSkillStatus ? viewModel.SkillStatus : ProcedureSkillStatus.NotAttempted);

        if (backResource.HasValue)
        {
            var subStatus = viewModel?.SkillSubStatus ?? ProcedureSkillStatusSubInfo.None;
            // Without a sub-status, the tint is the faculty progress colour for the skill's level;
            // with one, a Pass status gets the darker red and any other status the lighter red.
            var color = subStatus == ProcedureSkillStatusSubInfo.None
                ? Color.ParseColor("#" + ProgressColorsMap.ProgressColorsExt[ProgressType.Faculty][viewModel.Level])
                : viewModel.SkillStatus.Value == ProcedureSkillStatus.Pass
                    ? Color.ParseColor("#AB171A")
                    : Color.ParseColor("#F29C9E");
            var background = ContextCompat.GetDrawable(context, backResource.Value);
            // Mutate keeps the colour filter from changing other icons that share this drawable
            // resource.
            background.Mutate();

            // SrcAtop paints the colour only over the drawable's opaque pixels, so the icon's
            // shape is kept.
            var colorFilter = BlendModeColorFilterCompat
                .CreateBlendModeColorFilterCompat(color, BlendModeCompat.SrcAtop);
            background.SetColorFilter(colorFilter);

            item.Background = background;
        }
        else
        {
            item.Background = null;
        }

        // && binds tighter than ||: the level-based text colour applies when a status is set but
        // is neither Machine nor Pass, or when the restriction banner shows, or when statuses are
        // hidden; otherwise, including a null status, the text is the fixed blue.
        Color colorText = viewModel.SkillStatus.HasValue &&
                          (viewModel.SkillStatus.Value != ProcedureSkillStatus.Machine &&
                           viewModel.SkillStatus.Value != ProcedureSkillStatus.Pass)
                          || tgModel.ShowRestrictionBanner
                          || !tgModel.ShowSkillStatus
            ? Color.ParseColor("#" + ProgressColorsMap.ProgressTextColorsExt[ProgressType.Faculty][viewModel.Level])
            : Color.ParseColor("#2A65C0");
        item.SetTextColor(colorText);

        // Pass and Machine give the enclosing view a white background, and other statuses make it
        // transparent; without a View parent, nothing changes.
        if (viewModel.SkillStatus == ProcedureSkillStatus.Pass || viewModel.SkillStatus == ProcedureSkillStatus.Machine)
        {
            if (!(item.Parent is View parent)) return;

            parent.SetBackgroundColor(Color.White);
        }
        else
        {
            (item.Parent as View)?.SetBackgroundColor(Color.Transparent);
        }
    }
    
    private static int? GetStatusImage(Context context, ProcedureSkillStatus? skillStatus)
    {
        // A null or Machine status has no icon, so the caller clears the background.
        if (!skillStatus.HasValue || skillStatus.Value == ProcedureSkillStatus.Machine)
        {
            return null;
        }

        // The drawable is looked up by name, so a Pass status resolves skillicon_pass.
        return context.Resources.GetIdentifier(
            $"skillicon_{skillStatus.ToString().ToLower()}", 
            "drawable", 
            context.PackageName);
    }
}
