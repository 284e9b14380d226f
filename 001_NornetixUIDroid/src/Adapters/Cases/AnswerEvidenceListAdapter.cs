using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Adapters.Evidence;

namespace Nornetix.UI.Droid.Adapters.Cases
{
    /// <summary>
    /// The evidence list of one poll answer, one related-evidence row per item, paging as it
    /// scrolls.
    /// </summary>
    public class AnswerEvidenceListAdapter : InfiniteCollectionExAdapter<EvidenceItem, InfiniteCollectionEx<EvidenceItem>, EvidenceViewHolder>
    {
        public AnswerEvidenceListAdapter(InfiniteCollectionEx<EvidenceItem> collection)
            : base(collection, Resource.Layout.related_evidence_item)
        {
        }
    }
}
