/*
 * Lays the technique guide's sections out as one flat ListView: each section takes a header row
 * followed by one row per skill. Locate turns a flat position back into its section and skill by
 * walking the sections on every call. Count, the view type and GetView all rest on this same walk,
 * so they stay consistent with the view model's current counts.
 */
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.TechniqueGuide;

namespace Nornetix.UI.Droid.Adapters.TechniqueGuide;

/// <summary>
/// The technique guide's sections in one list: each section's header row, then its skills' rows.
/// </summary>
public class TechniqueGuideSectionsAdapter : BaseAdapter
{
    private const int HeaderType = 0;
    private const int SkillType = 1;

    private readonly TechniqueGuideViewModel viewModel;

    public TechniqueGuideSectionsAdapter(TechniqueGuideViewModel viewModel)
    {
        this.viewModel = viewModel;
    }

    public override int Count
    {
        get
        {
            var count = 0;
            for (var i = 0; i < viewModel.SectionsCount; i++)
            {
                // Each section adds its header plus its skills, so sections of 2 and 3 skills give
                // 1 + 2 + 1 + 3 = 7 rows.
                count += 1 + viewModel.GetSkillsCount(i);
            }

            return count;
        }
    }

    /// <summary>
    /// Two view types make the ListView hand back only a convertView of the same kind, so the Tag
    /// casts below find the matching holder.
    /// </summary>
    public override int ViewTypeCount => 2;

    public override int GetItemViewType(int position) => Locate(position).Skill < 0 ? HeaderType : SkillType;

    public override Java.Lang.Object GetItem(int position) => position;

    public override long GetItemId(int position) => position;

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
        var (section, skill) = Locate(position);

        if (skill < 0)
        {
            convertView ??= LayoutInflater.From(parent.Context).Inflate(Resource.Layout.techguide_section_header, parent, false);
            var header = convertView.Tag as TechGuideHeaderViewHolder ?? new TechGuideHeaderViewHolder(convertView);
            convertView.Tag = header;
            header.Update(viewModel[section]);
            return convertView;
        }

        convertView ??= LayoutInflater.From(parent.Context).Inflate(Resource.Layout.techguide_skill, parent, false);
        var holder = convertView.Tag as TechGuideSkillViewHolder ?? new TechGuideSkillViewHolder(convertView);
        convertView.Tag = holder;
        // Section and skill index are set on every bind because a recycled row can move to another
        // skill.
        holder.Section = section;
        holder.SkillIndex = skill;
        holder.Update(viewModel[section, skill], viewModel);
        return convertView;
    }

    /// <summary>
    /// The section and skill of a row; a header row has skill -1.
    /// </summary>
    private (int Section, int Skill) Locate(int position)
    {
        // Position 4 with sections of 2 and 3 skills: section 0 does not hold it (4 > 2), so 3
        // rows are skipped and 1 remains. In section 1, 1 ≤ 3 gives skill 0.
        for (var i = 0; i < viewModel.SectionsCount; i++)
        {
            if (position == 0)
            {
                return (i, -1);
            }

            var skills = viewModel.GetSkillsCount(i);
            if (position <= skills)
            {
                return (i, position - 1);
            }

            position -= 1 + skills;
        }

        // A position past the last row gives (-1, -1), which GetItemViewType treats as a header.
        return (-1, -1);
    }
}
