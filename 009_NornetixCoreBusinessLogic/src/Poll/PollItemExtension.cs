/*
 * A non-null poll with zero id and null question, options and results is empty. Null is not.
 */
namespace Nornetix.Core.BusinessLogic.Poll;

public static class PollItemExtension
{
    public static bool IsEmpty(this PollItem item) =>
        item is not null && item.Id == 0 && item.Question is null && item.Options is null && item.Results is null;
}
