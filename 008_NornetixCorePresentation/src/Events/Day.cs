/*
 * Holds one agenda day: its date, its sorted sessions, and the commands the view binds to.
 * AgendaViewModel fills it through the internal setters. It also caches each timeslot's speakers
 * after the first lookup.
 */
using System.Windows.Input;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Users;
using Microsoft.Toolkit.Mvvm.Input;

namespace Nornetix.Core.Presentation.Events;

public class Day
{
    /// <summary>
    /// Cache of resolved speakers, keyed by timeslot Id.
    /// </summary>
    private Dictionary<string, UserInfo[]> timeslotSpeakers = new();

    public int Index { get; internal set; }

    public DateTime Date { get; internal set; }

    /// <summary>
    /// The format is culture dependent and gives the full weekday name, month name and day number.
    /// </summary>
    public string FormattedDate => $"{Date:dddd, MMMM d}";

    public ITimeFormatter TimeFormatter { get; internal set; } = null!;

    public Event Event { get; internal set; } = null!;

    public IList<Session> Sessions { get; internal set; } = null!;

    public ICommand ShowCase { get; internal set; } = null!;

    public ICommand ShowVideo { get; internal set; } = null!;

    public ICommand ShowDocument { get; internal set; } = null!;

    public ICommand OpenLink { get; internal set; } = null!;

    public IRelayCommand<ObjectLink> ShowUserInfo { get; internal set; } = null!;

    /// <summary>
    /// Matches each speaker Id against Event.Team and drops speakers who are not on the team. For
    /// example, 3 speakers with one missing give a 2-element array. Later calls for the same Id
    /// return the cached array.
    /// </summary>
    public UserInfo[] GetTimeslotSpeakers(Timeslot timeslot)
    {
        if (!timeslotSpeakers.TryGetValue(timeslot.Id, out var speakers))
        {
            speakers = timeslot.Speakers
                .Select(s => Event.Team.FirstOrDefault(u => u.Id == s.Id))
                .Where(u => u != null)
                .ToArray()!;
            timeslotSpeakers[timeslot.Id] = speakers;
        }

        return speakers;
    }
}
