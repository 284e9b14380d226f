/*
 * Activity filters where 3 names learning and reinforcement together and 0 is All.
 */
namespace Nornetix.Core.Data.PassStatistics
{
    public enum ActivityFilter
    {
        All = 0,
        Learn = 1,
        Reinforcement = 2,
        LearnAndReinforcement = 3,
    }
}
