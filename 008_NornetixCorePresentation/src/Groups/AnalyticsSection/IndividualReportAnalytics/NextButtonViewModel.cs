/*
 * Moves a select field to the next item in its data source. The enabled stream maps each selected
 * value to its index in Items. It emits true while that index is below the last one. A value not
 * found in Items emits nothing, so enablement keeps its last state. Clicking looks up CurrentValue
 * again and selects the item after it.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.CrossCutting.Extensions;
using System.Reactive.Linq;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.IndividualReportAnalytics;

public class NextButtonViewModel<T> : ITextButtonViewModelV2
{
    public NextButtonViewModel(SelectFieldViewModel<T> source)
    {
        // With three items, selected index 1 gives 1 < 2 and the button is enabled; index 2 gives
        // false.
        IObservable<bool> enabled = source.Value!
            .Select(value => source.DataSource.Items
                .IndexOfOrDefault(i => value.Equals(i)))
            .Where(x => x.HasValue)
            .Select(x => x!.Value)
            .Select(index => index < source.DataSource.Items.Length - 1);

        Title = new ImmutableTitle("next >");
        Visibility = new AlwaysVisible();
        Enability = new EnabledWhen(enabled);
        Execution = new ExecuteWhen(
            async ct =>
            {
                // The index is looked up again at click time because Items can be replaced by a
                // reload. If the current value is not found, nothing happens.
                if (source.DataSource.Items
                        .IndexOfOrDefault(i => source.CurrentValue.Equals(i)) is { } current)
                {
                    source.Set(source.DataSource.Items[current + 1]);
                }
            }, enabled);
    }

    public IText Title { get; }
    public IExecution Execution { get; }
    public IEnability Enability { get; }
    public IVisibility Visibility { get; }
}
