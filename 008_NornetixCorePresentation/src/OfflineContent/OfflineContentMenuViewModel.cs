/*
 * Builds the offline-content menu from a fixed list of content kinds, and Manage passes the chosen
 * OfflineContentType to the navigation service. OfflineContentMenuItem pairs a content type with a
 * display title.
 */
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.BusinessLogic.OfflineContent.Enums;
using Nornetix.Core.Data.OfflineContent;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Infrastructure.Resources;

namespace Nornetix.Core.Presentation.OfflineContent;

public class OfflineContentMenuItem
{
    public OfflineContentMenuItem(OfflineContentType contentType, string title)
    {
        this.ContentType = contentType;
        this.Title = title;
    }

    public OfflineContentType ContentType { get; }

    public string Title { get; }
}

public class OfflineContentMenuViewModel : ViewModel,
    IScreen, ITrackable,
    ITitleProvider
{
    /// <summary>
    /// There is one entry, for topics. Its literal title is used only here; the manager screen
    /// builds its own localized title from the content type.
    /// </summary>
    public OfflineContentMenuItem[] Items { get; } = new[]
    {
        new OfflineContentMenuItem(OfflineContentType.Topics, "Manage Topics")
    };

    private readonly INavigationService navigation;

    public OfflineContentMenuViewModel(INavigationService navigation)
    {
        this.navigation = navigation;
    }

    public string Title => Localizer.Localize("ManageOfflineContent");

    public Screen GetScreenInfo()
    {
        return new Screen
        {
            Name = Nornetix.Core.Infrastructure.Resources.Analytics.ManageOfflineContent,
        };
    }

    public void Manage(OfflineContentType contentType)
    {
        this.navigation.ShowOfllineContentManager(contentType);
    }
}
