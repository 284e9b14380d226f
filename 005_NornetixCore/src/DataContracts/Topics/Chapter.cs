/*
 * A chapter with an id and title whose Topics are ObjectLink references, the leaves below Section
 * and Category.
 */
using System.Collections.Generic;
using Nornetix.Core.Data.Common;
// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.Topics
{
    public class Chapter
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public IList<ObjectLink> Topics { get; set; }
    }
}
