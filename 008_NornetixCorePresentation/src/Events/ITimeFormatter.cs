/*
 * Turns a TimeSpan into display text; the format is chosen by the implementation.
 */
using System;

namespace Nornetix.Core.Presentation.Events
{
    public interface ITimeFormatter
    {
        string Format(TimeSpan time);
    }
}
