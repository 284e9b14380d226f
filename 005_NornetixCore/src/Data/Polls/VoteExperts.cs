using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Data.Users;

namespace Nornetix.Core.Data.Polls
{
    /// <summary>
    /// 
    /// </summary>
    public class VoteExperts
    {
        /// <summary>
        /// 
        /// </summary>
        public UserInfo[]? Experts { get; set; }
    }
}
