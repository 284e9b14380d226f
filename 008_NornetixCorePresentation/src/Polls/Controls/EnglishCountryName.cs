using System;
using System.Globalization;
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Polls.Controls;

/// <summary>
/// The English name of the country of a two-letter code ("FR" gives "France"); a code no region
/// has is not available and gives an empty name.
/// </summary>
public class EnglishCountryName : IString
{
    private readonly string? name;

    public EnglishCountryName(TwoLettersCountryCode countryCode)
    {
        try
        {
            this.name = new RegionInfo(countryCode.ToString()).EnglishName;
        }
        catch (Exception e) when (e is ArgumentException or NullReferenceException)
        {
            this.name = null;
        }
    }

    public bool IsAvailable => this.name != null;

    public override string ToString() => this.name ?? string.Empty;
}
