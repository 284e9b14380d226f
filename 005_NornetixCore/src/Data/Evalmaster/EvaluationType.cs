/*
 * Evaluation kinds numbered 1 to 3, so the default value 0 matches no member.
 */
namespace Nornetix.Core.Data.Evalmaster
{
    public enum EvaluationType
    {
        Faculty = 1,
        ResidentOrFellow = 2,
        Optional = 3,
    }
}
