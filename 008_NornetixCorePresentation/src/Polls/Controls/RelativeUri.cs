using System;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

namespace Nornetix.Core.Presentation.Polls.Controls;

/// <summary>
/// An address given relative to the server's base URL.
/// </summary>
public class RelativeUri : IUri
{
    private readonly string path;

    public RelativeUri(string path)
    {
        this.path = path;
    }

    public Uri Resolve() => new(new Uri(AppConfig.BaseUrl), path);
}
