/*
 * Binds a RelatedEvidenceViewModel's EvidenceItem list to related_evidence_item rows through
 * EvidenceViewHolder and the InfiniteCollectionAdapter base. The lambda passed to the base is true
 * for every item whose ItemType is not EFootprint.
 */
using Android.Content;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Presentation.Evidence;
using Nornetix.UI.Droid.Adapters.Base;

namespace Nornetix.UI.Droid.Adapters.Evidence
{
    public class TopicEvidenceListAdapter : InfiniteCollectionAdapter<EvidenceItem, RelatedEvidenceViewModel, EvidenceViewHolder>
    {
        public TopicEvidenceListAdapter(Context context, RelatedEvidenceViewModel viewModel) 
            : base(context, viewModel, Resource.Layout.related_evidence_item, x => x.ItemType != EvidenceListItemEnum.EFootprint)
        {
        }
    }
}
