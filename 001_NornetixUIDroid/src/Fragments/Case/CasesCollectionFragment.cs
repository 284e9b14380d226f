/*
 * Shows case briefs in an infinite collection, with each cell inflated from the case item layout.
 */
using Nornetix.Core.Data.Cases;
using Nornetix.UI.Droid.Adapters.Cases;

namespace Nornetix.UI.Droid.Fragments.Case
{
	public class CasesCollectionFragment : InfiniteCollectionFragment<CaseBrief, CaseViewHolder>
	{
		protected override int ItemLayoutId => Resource.Layout.cell_case_item;
	}
}
