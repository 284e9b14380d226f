using System;
using Nornetix.Core.Presentation.Messages.Chat.Reply;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Poll;

/// <summary>
/// Marks a property whose view is shown blurred while the upload is in one of the given states.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class BlurForStatesAttribute : Attribute
{
    public BlurForStatesAttribute(params UploadingState[] states)
    {
        States = states;
    }

    public UploadingState[] States { get; }
}
