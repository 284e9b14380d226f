/*
 * Posting hooks that finish at once for every step, leaving posting unchanged.
 */
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class DoNothingOnPostingHooks : ICommentPostingHooks
{
    public Task Process(ICommentPostingHooks.Step step, ICommentPostingHooks.Context context)
    {
        return Task.CompletedTask;
    }
}
