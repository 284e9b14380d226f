/*
 * Supplies selectable time zones from the user data dictionaries, each wrapped as a TimeZoneType,
 * in the dictionary's order. Unlike Countries there is no parameterless constructor, so a
 * dictionaries object is always required. Undefined creates a fresh null-backed entry on each
 * read.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.EditProfile.DictionariesDataSources;

public class TimeZones : IDataSource<TimeZoneType>, IDisposable
{
    private readonly TimeZoneType[] timeZones;

    public TimeZoneType Undefined => new TimeZoneType(null);

    public TimeZoneType[] Items => timeZones;
    
    private readonly CompositeDisposable subscriptions = new();
    
    public TimeZones(UserBasicDataDictionaries userBasicDataDictionaries)
    {
        timeZones  = userBasicDataDictionaries.Timezones
            .Select(timeZone => new TimeZoneType(timeZone))
            .ToArray();
    }

    public void Dispose() => subscriptions.Dispose();
}
