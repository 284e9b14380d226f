/*
 * Groups importance and complexity level lists with two string-keyed maps of integer lists. The
 * maps start empty, while the two level lists stay null until set.
 */
using System.Collections.Generic;
using Nornetix.Core.Data.Evidence;

namespace Nornetix.Core.Data.Common
{
    public class ContentSettings
    {
        public IList<EvidenceType> ImportanceLevels { get; set; }
        public IList<Level> ComplexityLevels { get; set; }
        public IDictionary<string, IList<int>> ContentImportance { get; set; } = new Dictionary<string, IList<int>>();
        public IDictionary<string, IList<int>> ContentComplexity { get; set; } = new Dictionary<string, IList<int>>();
    }
}
