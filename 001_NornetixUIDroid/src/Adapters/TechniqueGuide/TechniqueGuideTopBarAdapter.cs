/*
 * Feeds a strip of skill icons covering every skill of every section, addressed by one global
 * index. The constructor computes the count once and, given a section and skill, converts them to
 * that global index in the view model's CurrentSkill. Taps write the tapped position there, and
 * binding enlarges the icon whose position matches it.
 */
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.CrossCutting;

namespace Nornetix.UI.Droid.Adapters.TechniqueGuide;

public class TechniqueGuideTopBarAdapter
    : RecyclerView.Adapter
{
    public const int NoScrolItemCount = 3;
    private readonly TechniqueGuideViewModel tgModel;
    private readonly AppCompatActivity context;
    private int count;

    public override int ItemCount
    {
        get { return count; }
    }

    public TechniqueGuideTopBarAdapter(
        AppCompatActivity context,
        TechniqueGuideViewModel tgModel,
        int? currentSection = null,
        int? currentSkill = null)
    {
        this.tgModel = tgModel;
        this.context = context;

        CalculateCount(currentSection, currentSkill);
    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
        TechGuideSkillIconViewHolder vh = (TechGuideSkillIconViewHolder)holder;
        // The click handler reads the position back from Tag, so it is refreshed on each bind.
        vh.ItemView.Tag = position;

        vh.Update(tgModel.GetByGlobalIndex(position), tgModel, tgModel.CurrentSkill.Value == position);
    }

    public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
    {
        View view = context.LayoutInflater.Inflate(Resource.Layout.techguide_skill_icon, parent, false);

        // Attached once per created view; because the handler reads the position from Tag,
        // recycled views need no new subscription.
        view.Click += View_Click;

        return new TechGuideSkillIconViewHolder(view);
    }

    void View_Click(object sender, System.EventArgs e)
    {
        tgModel.CurrentSkill.Value = (int)((View)sender).Tag;
    }

    private void CalculateCount(int? currentSection, int? currentSkill)
    {
        for (int i = 0; i < tgModel.SectionsCount; i++)
        {
            if (currentSection != null && currentSection.Value == i && currentSkill != null)
            {
                // currentSkill is 1-based and count holds the skills of earlier sections: with
                // sections of 4 and 3 skills, section 1 skill 2 gives 4 + 2 - 1 = 5.
                tgModel.CurrentSkill.Value = count + currentSkill.Value - 1;
            }
            count += tgModel.GetSkillsCount(i);
        }
    }
}
