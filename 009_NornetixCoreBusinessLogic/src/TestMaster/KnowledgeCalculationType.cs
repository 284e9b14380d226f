/*
 * Cumulative is pinned to 0, so ByTCL takes the implicit value 1.
 */
namespace Nornetix.Core.BusinessLogic.TestMaster
{
    public enum KnowledgeCalculationType
    {
        Cumulative = 0,
        ByTCL
    }
}
