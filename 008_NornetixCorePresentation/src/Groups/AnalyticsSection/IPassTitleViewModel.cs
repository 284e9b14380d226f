/*
 * Pass title and pass logo, each delivered as an observable stream of strings.
 */
using System;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection
{
    public interface IPassTitleViewModel
    {
        IObservable<string> PassTitle { get; }
        IObservable<string> PassLogo { get; }
    }
}
