/*
 * Enumerates the content settings steps, numbered 1 to 4, with EnumMember values that serialize
 * each step by its name.
 */
using System.Runtime.Serialization;

namespace Nornetix.Core.BusinessLogic.LearningGoals.Enums
{
    public enum LearningGoalsContentSettingsStep
    {
        [EnumMember(Value = "CurrentFocus")]
        CurrentFocus = 1,

        [EnumMember(Value = "LearningScope")]
        LearningScope = 2,

        [EnumMember(Value = "SortingList")]
        SortingList = 3,

        [EnumMember(Value = "Reinforcement")]
        Reinforcement = 4
    }
}
