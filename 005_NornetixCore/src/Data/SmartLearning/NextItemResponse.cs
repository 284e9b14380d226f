/*
 * Wraps the session item that is to come next.
 */
namespace Nornetix.Core.Data.SmartLearning;

public record NextItemResponse
{
    public SessionItem NextItem { get; set; }
}
