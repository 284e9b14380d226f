/*
 * Supplies the local current time with its offset through IClock, and Instance is one shared
 * object.
 */
using System;

namespace Nornetix.Core.Presentation.SmartLearning;

public class Clock : IClock
{
    public DateTimeOffset Now()
    {
        return DateTimeOffset.Now;
    }

    public static Clock Instance { get; } = new Clock();
}
