/*
 * Builds a vertical layout in code: the skill's name, then a list of steps that takes the
 * remaining height. The view model comes only from the constructor. A page made with the
 * parameterless constructor shows an empty title and a list with no adapter.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.UI.Droid.Adapters.TechniqueGuide.Procedure;

namespace Nornetix.UI.Droid.Fragments.TechniqueGuide
{
    /// <summary>
    /// One page of the technique guide procedure: the skill's name above the list of its steps.
    /// </summary>
    public class TechniqueGuideProcedureFragment : AndroidX.Fragment.App.Fragment
    {
        private readonly SkillViewModel viewModel;

        public TechniqueGuideProcedureFragment()
        {
        }

        public TechniqueGuideProcedureFragment(SkillViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        public SkillViewModel ViewModel => viewModel;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };

            var title = new TextView(Context) { Text = viewModel?.Skill?.Name };
            root.AddView(title, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            // A fixed id lets Android save and restore the list's state with the view.
            var steps = new ListView(Context) { Id = Resource.Id.skill_steps };
            if (viewModel != null)
            {
                steps.Adapter = new TechniqueGuideSkillAdapter(viewModel);
            }

            // Height 0 with weight 1 gives the list all the height the title leaves.
            root.AddView(steps, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, 1));

            return root;
        }
    }
}
