/*
 * Turns the professional paths from the user dictionaries into localizable items and exposes them
 * as a data source. The array is built once in the constructor and Items returns that same array
 * on every call. Undefined wraps a null path, which the item constructor maps to an empty display
 * value.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.EditProfile.DictionariesDataSources;

public class ProfessionalPathType : ILocalizable
{
    readonly ProfessionalPath path;

    public ProfessionalPathType(ProfessionalPath path)
    {
        this.path = path;
        // A null path gives an empty display value, which is how Undefined gets its text.
        LocalizedValue = this.path != null ? this.path.Name : string.Empty;
    }

    public string LocalizedValue { get; init; }
    public int Id => path.Id;

    public string ToLocalizedString() => LocalizedValue;
}

public class ProfessionalPaths : IDataSource<ProfessionalPathType>, IDisposable
{
    readonly ProfessionalPathType[] paths;

    public ProfessionalPaths(UserBasicDataDictionaries userBasicDataDictionaries)
    {
        paths = userBasicDataDictionaries.ProfessionalPaths
            .Select(tz => new ProfessionalPathType(tz)).ToArray();
    }

    /// <summary>
    /// Creates a new item on every access, and the class does not override Equals, so two reads of
    /// Undefined compare unequal by reference.
    /// </summary>
    public ProfessionalPathType Undefined => new (null);

    public ProfessionalPathType[] Items => paths;

    readonly CompositeDisposable subscriptions = new();

    public void Dispose()
    {
        subscriptions.Dispose();
    }
}
