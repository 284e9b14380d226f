/*
 * Card set kinds, where 0 is Default and 1 is SmartLearning.
 */
namespace Nornetix.Core.Data.Cards
{
    public enum CardSetType
    {
        Default = 0,
        SmartLearning = 1
    }
}
