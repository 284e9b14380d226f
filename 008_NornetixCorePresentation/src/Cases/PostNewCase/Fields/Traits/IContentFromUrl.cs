/*
 * Supplies an observable stream of IUri endpoints from which content is loaded.
 */
using System;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public interface IContentFromUrl
{
    IObservable<IUri> Endpoint { get; }
}
