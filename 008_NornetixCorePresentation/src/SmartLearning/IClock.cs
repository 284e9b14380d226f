/*
 * Supplies the current time, as a DateTimeOffset, through a method call.
 */
using System;

namespace Nornetix.Core.Presentation.SmartLearning
{
    public interface IClock
    {
        DateTimeOffset Now();
    }
}
