/*
 * Evidence user brief extended with a display form of the username.
 */
using Nornetix.Core.Data;

namespace Nornetix.Core.BusinessLogic.Evidence
{
    public class User : UserBrief
    {
        public string UsernameDisplay { get; set; }
    }
}
