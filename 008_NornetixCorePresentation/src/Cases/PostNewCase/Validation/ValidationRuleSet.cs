/*
 * Holds an ordered list of rules for one value type and reports a value valid only when every rule
 * accepts it; Add plus IEnumerable let it be filled with collection-initializer syntax.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Validation
{
    public class ValidationRuleSet<T> : IEnumerable<IValidationRule<T>>
    {
        private readonly List<IValidationRule<T>> rules = new List<IValidationRule<T>>();

        public void Add(IValidationRule<T> rule) => rules.Add(rule);

        public void Add(FieldIsRequiredRule rule) => rules.Add(rule.For<T>());

        public bool IsValid(T item)
        {
            if (!rules.Any())
            {
                return true;
            }

            // All stops at the first rejecting rule, so later rules are not called.
            return rules.All(x => x.IsValid(item));
        }

        public bool Has<TRule>() => rules.Any(x => x is TRule);

        public IEnumerator<IValidationRule<T>> GetEnumerator() => rules.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
