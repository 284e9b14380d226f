/*
 * Groups a user's traits, pass, product status and smart-learning settings as plain settable
 * properties; the empty constructor sets nothing, so each starts null or default.
 */
using System.Collections.Generic;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Groups;

namespace Nornetix.Core.BusinessLogic.Account
{
    public class UserProperties
    {
        public UserProperties()
        {
        }

        public IList<string> Traits { get; set; }

        public ObjectLink PrimaryPassGroup { get; set; }

        public PassProperties Pass { get; set; }

        public ProductStatus ProductStatus { get; set; }

        public SmartLearningProperties SmartLearning { get; set; }
    }
}
