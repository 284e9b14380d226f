/*
 * One poll: its id, its definition, results that may be null, a voted flag and an evidence flag.
 */
namespace Nornetix.Core.BusinessLogic.Polls
{
    public class PollItem
    {
        public string Id { get; set; } = null!;

        public Definition Definition { get; set; } = null!;

        public Voting? Voting { get; set; }

        public bool Voted { get; set; }

        public bool AllowsSupportingEvidence { get; set; }
    }
}
