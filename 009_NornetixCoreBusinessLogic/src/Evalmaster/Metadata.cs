/*
 * Groups the Criterion, Score and ScoreHint lists that an evaluation item carries as its Metadata.
 */
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Evalmaster
{
    public class Metadata
    {
        public IList<Criterion> Criteria { get; set; }

        public IList<Score> Scores { get; set; }

        public IList<ScoreHint> Hints { get; set; }
    }
}
