/*
 * Decides whether a chat item starts a run of consecutive messages from one sender, judged by the
 * item at the next higher index in the given array.
 */
using System.Linq;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Messages.Chat;

public class IsTopmostMessageOfAuthor
{
    private readonly MessageItemViewModel current;
    private readonly MessageItemViewModel[] lastBunchOfItems;
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    public IsTopmostMessageOfAuthor(MessageItemViewModel current, MessageItemViewModel[] lastBunchOfItems)
    {
        this.current = current;
        this.lastBunchOfItems = lastBunchOfItems;
    }
    
    public bool Value
    {
        get {
            var selfIndex = lastBunchOfItems.IndexOfOrDefault(x => x == current);
            if (selfIndex == null) {
                logger.Debug("Cannot find self in the bunch of items. " + current.Data.MessageBody);
                return false;
            }

            // With [A(user 1), B(user 2)] and current B at index 1, index 2 is past the end,
            // ElementAtOrDefault gives null and Value is true; current A sees B from another user
            // and is also true.
            var topIndex = selfIndex.Value + 1;
            var above = lastBunchOfItems.ElementAtOrDefault(topIndex);
            if (above == null) return true;
            return above.Data.FromUserID != current.Data.FromUserID;
        }
    }
}
