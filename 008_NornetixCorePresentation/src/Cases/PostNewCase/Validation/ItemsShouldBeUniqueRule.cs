/*
 * Watches a collection of string fields and marks a field invalid when another field holds the
 * same non-blank value. The constructor subscribes to each field's Value as ReactiveForEach
 * supplies it, so every value change reruns Revalidate. Dispose releases those per-field
 * subscriptions together with the collection subscription, since all are held in one
 * CompositeDisposable.
 */
using System;
using System.Linq;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Extensions;
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Validation
{
    public class ItemsShouldBeUniqueRule<T> : IMultifieldValidationRule, IDisposable where T : FieldViewModel<string>
    {
        private readonly IEditableCollection<T> items;
        private readonly CompositeDisposable subscriptions = new CompositeDisposable();
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

        public ItemsShouldBeUniqueRule(IEditableCollection<T> items)
        {
            this.items = items;
            this.items.ReactiveForEach(x =>
            {
                x.Value.Subscribe(value => this.Revalidate())
                    .InScopeOf(subscriptions);
            }).InScopeOf(subscriptions);
        }

        public void Revalidate()
        {
            // Blank and whitespace-only values are dropped first, so several empty fields never
            // count as duplicates of each other.
            var itemsToCheck = items.Where(x => !x.CurrentValue.IsNullOrWhiteSpaceString()).ToArray();
            foreach (var itemToCheck in itemsToCheck)
            {
                // Skips the item itself, then compares current values with ==.
                if (itemsToCheck.Where(x => x != itemToCheck).Any(x => x.CurrentValue == itemToCheck.CurrentValue))
                {
                    itemToCheck.ForceToBeInvalid();
                    logger.Debug($"Item {itemToCheck} marked as invalid because there is a duplicate in a set.");
                    // Returns after the first item found with a match, so one pass marks at most
                    // one field.
                    return;
                }
            }
        }

        public void Dispose()
        {
            subscriptions.Dispose();
        }
    }
}
