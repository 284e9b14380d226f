using System.Runtime.Serialization;

namespace Nornetix.Core.BusinessLogic.Groups
{
    /// <summary>
    /// Undefine (0) is the default; the Important values mark critical results.
    /// </summary>
    public enum TestItemState
    {
        /// <summary>
        /// Undefine
        /// </summary>
        Undefine = 0,
        /// <summary>
        /// VIP group - Anxiety test NORMAL
        /// CME - ...
        /// </summary>
        Succeed = 1,
        /// <summary>
        /// VIP group - Anxiety test NORMAL
        /// </summary>
        Failed = 2,
        /// <summary>
        /// VIP group - Anxiety test NORMAL
        /// </summary>
        Waiting = 3,
        /// <summary>
        /// VIP group - Anxiety test CRITICAL
        /// </summary>
        ImportantSucceed = 4,
        /// <summary>
        /// VIP group - Anxiety test CRITICAL
        /// </summary>
        ImportantFailed = 5,
        /// <summary>
        /// VIP group - Anxiety test CRITICAL
        /// </summary>
        ImportantWaiting = 6,

        /// <summary>
        /// Only Custom has an EnumMember name; the others use their member names.
        /// </summary>
        [EnumMember(Value = "Custom")] Custom = 7
    }
}
