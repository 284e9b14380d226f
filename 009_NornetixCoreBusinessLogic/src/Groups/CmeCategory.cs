/*
 * Enumerates CME categories numbered 1 to 5, with no zero member.
 */
namespace Nornetix.Core.BusinessLogic.Groups
{
    public enum CmeCategory
    {
        Category1 = 1,
        Category2 = 2,
        Category1SAE = 3,
        Category1RiskManagement = 4,
        PointofCareLearning = 5
    }
}
