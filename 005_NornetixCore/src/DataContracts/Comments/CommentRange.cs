/*
 * Holds a list of comments with a separate Total, and nothing ties Total to Comments.Count.
 */
using System.Collections.Generic;

// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.Comments
{
    public class CommentRange
    {
        public IList<CommentContract> Comments { get; set; }

        public int Total { get; set; }
    }
}
