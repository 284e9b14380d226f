/*
 * States of a user's test, numbered 0 to 4 and starting at Pending.
 */
namespace Nornetix.Core.Data.QBank;

public enum UserTestState
{
    Pending = 0,
    Running = 1,
    Paused = 2,
    TimedOut = 3,
    Submitted = 4
}
