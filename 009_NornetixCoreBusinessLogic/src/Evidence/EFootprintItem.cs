/*
 * Extends EvidenceItem with a flag, a name, a topic category name and the author's full name.
 */
namespace Nornetix.Core.BusinessLogic.Evidence
{
    public class EFootprintItem : EvidenceItem
    {
        public bool IsEBattle { get; set; }

        public string Name { get; set; }

        public string TopicCategoryName { get; set; }

        public string AuthorFullName { get; set; }
    }
}
