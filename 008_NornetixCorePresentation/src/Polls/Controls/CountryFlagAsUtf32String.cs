/*
 * Turns a country code into a string of non-BMP symbols by shifting each uppercased letter's code
 * point by 127397, so 'A' (65) becomes 127462.
 */
using System;
using System.Linq;
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Polls.Controls;

public class CountryFlagAsUtf32String : IString
{
    private readonly TwoLettersCountryCode countryCode;

    public CountryFlagAsUtf32String(TwoLettersCountryCode countryCode)
    {
        this.countryCode = countryCode;
    }

    public override string ToString() =>
        String.Concat(this.countryCode.ToString().ToUpper()
            .Select(x => Char.ConvertFromUtf32(x + 127397)));
}
