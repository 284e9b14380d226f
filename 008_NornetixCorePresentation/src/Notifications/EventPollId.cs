namespace Nornetix.Core.Presentation.Notifications;

/// <summary>
/// Идентификаторы опроса и события.
/// </summary>
/// <param name="EventId">Идентификатор события</param>
/// <param name="PollId">Идентификатор опроса</param>
public record struct EventPollId(string EventId, string PollId);
