/*
 * Section items that expose a Tree, a Reload call, and an IsReady BehaviorSubject, which replays
 * its latest value to each new subscriber.
 */
using Nornetix.CrossCutting.Data;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.Utils
{
    public interface ISectionItems
    {
        BehaviorSubject<bool> IsReady { get; }
        Tree Tree { get; }
        void Reload();
    }
}
