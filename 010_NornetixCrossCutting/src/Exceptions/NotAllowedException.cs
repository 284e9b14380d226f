using System;

namespace Nornetix.CrossCutting.Exceptions;

/// <summary>
/// Derives from RalvatiaException; handlers for that base type also catch this.
/// </summary>
public class NotAllowedException : RalvatiaException
{
    public NotAllowedException() {}

    public NotAllowedException(string message, Exception innerException)
        : base(message, innerException) {}

    public NotAllowedException(string message) : base(message) {}
}
