/*
 * Groups traits, a primary pass group link, the pass, product status and smart-learning properties
 * in one contract; every member is settable and starts null.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Groups;

namespace Nornetix.Core.Data
{
    public class UserPropertiesContract
    {
        public IList<String> Traits { get; set; }
        public ObjectLink PrimaryPassGroup { get; set; }
        public PassProperties Pass { get; set; }
        public ProductStatus ProductStatus { get; set; }
        public SmartLearningProperties SmartLearning { get; set; }
    }
}
