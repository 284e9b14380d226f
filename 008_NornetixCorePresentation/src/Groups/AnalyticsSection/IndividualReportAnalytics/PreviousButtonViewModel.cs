/*
 * Moves a select field to the previous item in its data source. The enabled stream maps each
 * selected value to its index in Items. It emits true when the index is above zero. Values missing
 * from Items emit nothing, so enablement keeps its last state. Clicking looks up CurrentValue
 * again and selects the item before it.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.CrossCutting.Extensions;
using System.Reactive.Linq;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.IndividualReportAnalytics;

public class PreviousButtonViewModel<T> : ITextButtonViewModelV2
{
    public PreviousButtonViewModel(SelectFieldViewModel<T> source)
    {
        // With three items, index 0 disables the button, while indexes 1 and 2 enable it.
        IObservable<bool> enabled = source.Value!
            .Select(value => source.DataSource.Items
                .IndexOfOrDefault(i => value.Equals(i)))
            .Where(x => x.HasValue)
            .Select(x => x!.Value)
            .Select(index => index > 0);


        Title = new ImmutableTitle("< previous");
        Visibility = new AlwaysVisible();
        Enability = new EnabledWhen(enabled);
        Execution = new ExecuteWhen(
            async ct =>
            {
                // This is looked up again at click time because Items can change after a reload;
                // an unmatched current value leaves the selection as it is.
                if (source.DataSource.Items
                        .IndexOfOrDefault(i => source.CurrentValue.Equals(i)) is { } current)
                {
                    source.Set(source.DataSource.Items[current - 1]);
                }
            },
            enabled
        );
    }

    public IText Title { get; }
    public IExecution Execution { get; }
    public IEnability Enability { get; }
    public IVisibility Visibility { get; }
}
