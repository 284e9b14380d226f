/*
 * Checks that the localization helpers read text from the shipped resources under the invariant
 * culture: a known key, a count-formatted key, a missing key's marked fallback, and the generated
 * resource properties.
 */
using System.Globalization;
using Nornetix.Core.Infrastructure.Localization;
using Xunit;

namespace Nornetix.Tests;

public class LocalizationTests
{
    [Fact]
    public void Localize_ReadsTheTextFromTheShippedResources()
    {
        Localizer.LocaleResolver = new LocaleResolver(CultureInfo.InvariantCulture);

        Assert.Equal("Account Email", "AccountEmail".Localize());
        Assert.Equal("5 Views", "N_Views".LocalizeNumeric(5));
        Assert.Equal("[N/T]NoSuchKey", "NoSuchKey".Localize());
        Assert.Equal("Account Email", Nornetix.Core.Infrastructure.Resources.Localization.Resources.AccountEmail);
        Assert.Equal("GeneralDashboard", Nornetix.Core.Infrastructure.Resources.Analytics.GeneralDashboard);
    }
}
