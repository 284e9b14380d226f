/*
 * Exposes a PromptWithChoices through a read-only property.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Comments.Threads;

public interface IPrompt
{
    PromptWithChoices Prompt { get; }
}
