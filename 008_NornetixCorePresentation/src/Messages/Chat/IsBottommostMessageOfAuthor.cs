/*
 * Decides whether a chat item ends a run of consecutive messages from one sender, judged by the
 * item at the next lower index in the given array.
 */
using System.Linq;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Messages.Chat;

public class IsBottommostMessageOfAuthor
{
    private readonly MessageItemViewModel current;
    private readonly MessageItemViewModel[] lastBunchOfItems;
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
    
    public IsBottommostMessageOfAuthor(MessageItemViewModel current, MessageItemViewModel[] lastBunchOfItems)
    {
        this.current = current;
        this.lastBunchOfItems = lastBunchOfItems;
    }
    
    public bool Value
    {
        get {
            // Matches by reference, so current must be the very instance in the array; otherwise
            // the miss is logged and Value is false.
            var selfIndex = lastBunchOfItems.IndexOfOrDefault(x => x == current);
            if (selfIndex == null) {
                logger.Debug("Cannot find self in the bunch of items. " + current.Data.MessageBody);
                return false;
            }

            // For [A(user 1), B(user 1)] with current B at index 1, index 0 holds A from the same
            // user, so Value is false; for A, index -1 gives null and true.
            var bottomIndex = selfIndex.Value - 1;
            var before = lastBunchOfItems.ElementAtOrDefault(bottomIndex);
            if (before == null) return true;
            return before.Data.FromUserID != current.Data.FromUserID;
        }
    }
}
