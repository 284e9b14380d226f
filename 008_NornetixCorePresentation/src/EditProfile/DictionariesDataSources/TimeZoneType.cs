using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using TimeZone = Nornetix.Core.Data.Users.TimeZone;

namespace Nornetix.Core.Presentation.EditProfile.DictionariesDataSources;

/// <summary>
/// Wraps a time zone for localized display, using its name, or an empty string when the time zone
/// is null.
/// </summary>
public class TimeZoneType: ILocalizable
{
    private readonly TimeZone timeZone;
    public string LocalizedValue { get; init; }
    /// <summary>
    /// Requires a non-null time zone; the null-backed entry returned by Undefined has no fallback
    /// here.
    /// </summary>
    public int Id => timeZone.Id;
    
    public TimeZoneType(TimeZone timeZone)
    {
        this.timeZone = timeZone;
        LocalizedValue = this.timeZone != null ? this.timeZone.Name : string.Empty;
    }

    public string ToLocalizedString() => LocalizedValue;
}
