/*
 * Base exception type for NotAllowedException; its constructors only forward the message and inner
 * exception to Exception.
 */
using System;

namespace Nornetix.CrossCutting.Exceptions;

public class RalvatiaException : Exception
{
    public RalvatiaException() {}

    public RalvatiaException(string message, Exception innerException)
        : base(message, innerException) {}

    public RalvatiaException(string message) : base(message) {}
}
