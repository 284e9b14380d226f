/*
 * Core event type kinds, where a block is 1 and a session is 2.
 */
namespace Nornetix.Core.Data.Events
{
    public enum EventCoreTypeEnum
    {
        CoreBlockType = 1,
        CoreSessionType = 2,
    }
}
