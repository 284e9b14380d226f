/*
 * Wraps a country for localized display. A null country gets an empty display name and a fixed
 * code in place of a two-letter code.
 */
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.EditProfile.DictionariesDataSources;

public class CountryType: ILocalizable
{
    private const string UndefinedCode = "undefinedCode";
    private readonly CountryWithStates country;
    public string LocalizedValue { get; init; }
    
    public string Code => country == null ? UndefinedCode : country.TwoLettersCode;
    
    /// <summary>
    /// Valid only for entries built from a non-null country: Code has a null fallback but Id does
    /// not.
    /// </summary>
    public int Id => country.Id;
    
    public CountryType(CountryWithStates country)
    {
        this.country = country;
        LocalizedValue = this.country != null ? this.country.Name : string.Empty;
    }

    public string ToLocalizedString() => LocalizedValue;
}
