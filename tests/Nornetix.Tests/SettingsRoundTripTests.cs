/*
 * Checks that UserSettings and SiteSettings write through to the shared Settings.Instance store
 * under a key per user or per site. A new instance made with the same key reads back what an
 * earlier one set, while another key still sees the defaults. Each test makes fresh keys from a
 * GUID, so values left in the store by earlier runs never match. Without a store, UserSettings is
 * expected to ignore writes and report the defaults.
 */
using Nornetix.Core.BusinessLogic;
using Xunit;

namespace Nornetix.Tests;

/// <summary>
/// 009's per-user and per-site settings over the app's settings store (Settings.Instance).
/// </summary>
public class SettingsRoundTripTests
{
    [Fact]
    public void UserSettings_RoundTrip_KeepsEachUsersValuesApart()
    {
        // Two fresh ids are needed because the store outlives the test, so fixed ids could read
        // values a previous run wrote.
        var ann = "ann-" + Guid.NewGuid().ToString("N");
        var bob = "bob-" + Guid.NewGuid().ToString("N");

        var annSettings = new UserSettings(Settings.Instance, ann)
        {
            SelectedSelectedFacultyId = "f42",
            FilterTargetSkills = true,
            IsRecentOnBottom = false,
        };

        var reread = new UserSettings(Settings.Instance, ann);
        Assert.Equal("f42", reread.SelectedSelectedFacultyId);
        Assert.True(reread.FilterTargetSkills);
        Assert.False(reread.IsRecentOnBottom);

        // Bob's settings were never written, so they show the defaults: no faculty, the skills
        // filter off and recent items at the bottom.
        var bobSettings = new UserSettings(Settings.Instance, bob);
        Assert.Null(bobSettings.SelectedSelectedFacultyId);
        Assert.False(bobSettings.FilterTargetSkills);
        Assert.True(bobSettings.IsRecentOnBottom);
    }

    [Fact]
    public void UserSettings_WithoutStore_ReadsDefaultsAndDropsWrites()
    {
        var settings = new UserSettings(null, null)
        {
            SelectedSelectedFacultyId = "f1",
            FilterTargetSkills = true,
            IsRecentOnBottom = false,
            CurrentShowFlashcardState = true,
        };

        Assert.Null(settings.SelectedSelectedFacultyId);
        Assert.False(settings.FilterTargetSkills);
        Assert.True(settings.IsRecentOnBottom);
        Assert.False(settings.CurrentShowFlashcardState);
    }

    [Fact]
    public void ShowFlashcardState_IsStoredAndAnnouncedOnlyWhenItChanges()
    {
        var user = "cards-" + Guid.NewGuid().ToString("N");
        var settings = new UserSettings(Settings.Instance, user);
        var seen = new List<bool>();
        // Four writes give three notices: false to true, true again (no change, so no notice),
        // true to false, then false to true. The disposable ends the subscription when the test
        // returns.
        using var _ = settings.ShowFlashcardStateChanged.Subscribe(seen.Add);

        settings.CurrentShowFlashcardState = true;
        settings.CurrentShowFlashcardState = true;
        settings.CurrentShowFlashcardState = false;
        settings.CurrentShowFlashcardState = true;

        Assert.Equal(new[] { true, false, true }, seen);
        Assert.True(new UserSettings(Settings.Instance, user).CurrentShowFlashcardState);
    }

    [Fact]
    public void SiteSettings_RoundTrip_KeepsEachSitesDefaultsApart()
    {
        var site = Guid.NewGuid().ToString("N");
        var other = Guid.NewGuid().ToString("N");

        var settings = new SiteSettings(Settings.Instance, site)
        {
            DefaultHomeSpecialty = "12",
            DefaultCasesSpecialty = "34",
        };

        var reread = new SiteSettings(Settings.Instance, site);
        Assert.Equal("12", reread.DefaultHomeSpecialty);
        Assert.Equal("34", reread.DefaultCasesSpecialty);
        Assert.Null(new SiteSettings(Settings.Instance, other).DefaultHomeSpecialty);
    }
}
