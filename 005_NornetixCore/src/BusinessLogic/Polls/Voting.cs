/*
 * Holds the vote results for one poll, with tallies per option looked up by option id, plus linked
 * segments.
 */
using Nornetix.Core.Data.Common;
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Data;

namespace Nornetix.Core.BusinessLogic.Polls
{
    public class Voting
    {
        public string PollId { get; set; } = null!;

        public OptionVotes[] ?Votes { get; set; }

        public IList<ObjectLink> Segments { get; } = new List<ObjectLink>();

        public OptionVotes OptionVotes(int optionId)
        {
            // Returns null when Votes is null or when no tally has that id.
            return Votes?.FirstOrDefault(x => x.OptionId == optionId);
        }

        /// <summary>
        /// Reads Total from the first tally alone, and gives 0 when Votes is null or empty.
        /// </summary>
        public int Total => Votes?.FirstOrDefault()?.Total ?? 0;
    }
}
