/*
 * Supplies the selectable countries, each wrapped as a CountryType, taken from the user data
 * dictionaries in their order. The parameterless constructor instead yields a single entry built
 * from null. Dispose disposes the subscriptions container.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using Nornetix.Core.Data.Users;

namespace Nornetix.Core.Presentation.EditProfile.DictionariesDataSources;

using Cases.PostNewCase.Models;

public class Countries : IDataSource<CountryType>, IDisposable
{
    private readonly CountryType[] countries;

    /// <summary>
    /// Each read creates a new instance, so two reads never return the same reference.
    /// </summary>
    public CountryType Undefined => new CountryType(null);

    public CountryType[] Items => countries;

    private readonly CompositeDisposable subscriptions = new();

    public Countries()
    {
        countries = new CountryType[]
        {
            new(null)
        };
    }
    
    public Countries(UserBasicDataDictionaries userBasicDataDictionaries)
    {
        countries  = userBasicDataDictionaries.Countries
            .Select(tz => new CountryType(tz))
            .ToArray();
    }
    
    public void Dispose() => subscriptions.Dispose();
}
