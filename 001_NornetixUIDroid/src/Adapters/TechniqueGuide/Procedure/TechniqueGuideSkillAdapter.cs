/*
 * Feeds the shared steps adapter from one skill: Count is the skill's step count, GetStep returns
 * the view model's step at that position, and the same model backs the base's protected property.
 */
using Nornetix.Core.Presentation.TechniqueGuide;

namespace Nornetix.UI.Droid.Adapters.TechniqueGuide.Procedure
{
    public class TechniqueGuideSkillAdapter : TechniqueGuideStepsAdapter<Core.BusinessLogic.SkillMaster.Step>
    {
        private SkillViewModel viewModel;
        protected override SkillViewModel GetShowFacultyMseGetMse => viewModel;

        public TechniqueGuideSkillAdapter(SkillViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        public override int Count => viewModel.StepsCount;


        protected override Core.BusinessLogic.SkillMaster.Step GetStep(int position)
        {
            return viewModel[position];
        }
    }
}
