/*
 * The top of a topic tree: a specialty link with sections, each of which holds chapters of topic
 * links.
 */
using System.Collections.Generic;
using Nornetix.Core.Data.Common;
// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.Topics
{
    public class Category
    {
        public ObjectLink Specialty { get; set; }

        public IList<Section> Sections { get; set; }
    }
}
