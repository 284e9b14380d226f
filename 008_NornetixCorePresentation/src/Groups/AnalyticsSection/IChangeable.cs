using System.Reactive;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

/// <summary>
/// A report whose content changes after it is shown (a reload or a new filter), so the view
/// holding it refreshes on each Changed.
/// </summary>
public interface IChangeable : INotifyChange<Unit>
{
}
