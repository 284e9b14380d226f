/*
 * Names a sponsor tier, gives its type, and holds its sponsors in a list that starts empty.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Data.Events
{
    public class SponsorTier
    {
        public string Name { get; set; }
        public SponsorTierType Type { get; set; }
        public IList<Sponsor> Sponsors { get; } = new List<Sponsor>();
    }
}
