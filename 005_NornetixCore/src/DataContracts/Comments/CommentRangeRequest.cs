/*
 * A value-type request for a range of comments. It is copied on assignment, and by default its
 * strings are null and Take and Depth are zero.
 */
using Nornetix.Core.Data.Comments;
// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.Comments
{
    public struct CommentRangeRequest
    {
        public string Root { get; set; }

        public string Below { get; set; }

        public string Collapse { get; set; }

        public int Take { get; set; }

        public int Depth { get; set; }

        public SortMode Sort { get; set; }
    }
}
