/*
 * A section with an id and title that holds an ordered list of chapters.
 */
using System.Collections.Generic;
// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.Topics
{
    public class Section
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public IList<Chapter> Chapters { get; set; }
    }
}
