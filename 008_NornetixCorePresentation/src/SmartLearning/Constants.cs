/*
 * Gives the user idle timeout of two minutes as a shared TimeSpan.
 */
using System;

namespace Nornetix.Core.Presentation.SmartLearning;

public static class Constants
{
    public static TimeSpan UserIdleTimeout { get; } = TimeSpan.FromMinutes(2);
}
