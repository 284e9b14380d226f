/*
 * Two-value enum with implicit numbers, so Evidence is 0 and EFootPrint is 1.
 */
namespace Nornetix.Core.BusinessLogic.Evidence
{
    public enum EvidenceListItemEnum
    {
        Evidence,
        EFootPrint
    }
}
