/*
 * Shows every skill of every technique guide section as one flat run of pages. CalculateCount
 * records where each section starts and sums the skill counts into Count; GetItem turns a page
 * index back into a section and an index within it and caches one fragment per page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.Fragment.App;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.UI.Droid.Fragments.TechniqueGuide;
using _FragmentStatePagerAdapter = AndroidX.Fragment.App.FragmentStatePagerAdapter;

namespace Nornetix.UI.Droid.Adapters.TechniqueGuide.Procedure
{
    public class TechniqueGuideProcedurePagerAdapter : _FragmentStatePagerAdapter
    {
        private TechniqueGuideViewModel viewModel;
        private int count;
        private Dictionary<int, int> positions;
        private Dictionary<int, AndroidX.Fragment.App.Fragment> fragments = new Dictionary<int, AndroidX.Fragment.App.Fragment>();


        public TechniqueGuideProcedurePagerAdapter(FragmentManager fm, TechniqueGuideViewModel viewModel) : base(fm)
        {
            this.viewModel = viewModel;
            this.CalculateCount();
        }

        public override int Count => count;

        /// <summary>
        /// POSITION_NONE, so each data set change makes the pager recreate every page rather than
        /// keep any.
        /// </summary>
        public override int GetItemPosition(Java.Lang.Object @object)
        {
            return -2;
        }

        public override AndroidX.Fragment.App.Fragment GetItem(int position)
        {
            if (!fragments.Keys.Contains(position))
            {
                fragments[position] = new TechniqueGuideProcedureFragment(GetSkill(position));
            }
            return fragments[position];
        }

        private void CalculateCount()
        {
            this.positions = new Dictionary<int, int>();
            for (var i = 0; i < viewModel.SectionsCount; i++)
            {
                positions.Add(i, count);
                count += viewModel.GetSkillsCount(i);
            }
        }

        /// <summary>
        /// With sections of 3, 2 and 4 skills the starts are 0, 3 and 5: page 4 is below the last
        /// start, the first start above it belongs to section 2, so section 1 and index 4-3=1; page
        /// 7 is at or past 5, so section 2 and index 2.
        /// </summary>
        private SkillViewModel GetSkill(int position)
        {
            var sectionIndex = 0;
            var measuredPosition = positions.Last();
            var calculatedPosition = position;
            if (measuredPosition.Value <= position)
            {
                sectionIndex = measuredPosition.Key;
            }
            else
            {
                sectionIndex = positions.FirstOrDefault(p => p.Value > position).Key-1;
            }
            if (sectionIndex != 0) calculatedPosition -= positions[sectionIndex];
            return ViewModelFactory.Instance.TechniqueGuideSkill(viewModel, sectionIndex, calculatedPosition);

        }


    }
}
