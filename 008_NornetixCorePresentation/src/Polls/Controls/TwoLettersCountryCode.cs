/*
 * Wraps a country code string, and ToString returns it exactly as given, without checking it.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Polls.Controls;

public class TwoLettersCountryCode : IString
{
    private readonly string countryCode;

    public TwoLettersCountryCode(string countryCode)
    {
        this.countryCode = countryCode;
    }

    public override string ToString()
    {
        return this.countryCode;
    }
}
