/*
 * Applies a FluentValidation result to an ErrorsContainer and returns the names of the properties
 * whose messages changed, so a view model can raise one notification per changed property. The
 * whole-result overload also clears properties that had errors before but have none in the new
 * result, while the single-property overload touches only the named property.
 */
using FluentValidation.Results;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.Presentation.Common
{
    public static class ErrorsContainerExtensions
    {
        public static IList<string> SetErrors(this ErrorsContainer container, ValidationResult result)
        {
            var changed = new List<string>();
            // Snapshot of the properties holding errors before this result; any name still here
            // after the loop had errors that are now gone.
            var nonValidated = new HashSet<string>(container.GetProperties());

            if (result.IsValid)
            {
                container.Clear();

                foreach (var property in nonValidated)
                {
                    changed.Add(property);
                }
            }
            else
            {
                // Example: stored errors on A and B, new errors on B and C; B is reported only if
                // its messages differ, C is added and reported, and A stays in nonValidated, so it
                // is cleared and reported below.
                foreach (var pair in result.Errors.GroupBy(x => x.PropertyName)
                             .ToDictionary(x => x.Key, x => x.Select(f => f.ErrorMessage)))
                {
                    var key = pair.Key;
                    var errors = pair.Value.Cast<object>().ToArray();

                    nonValidated.Remove(key);

                    if (container.SetErrors(key, errors))
                    {
                        changed.Add(key);
                    }
                }

                foreach (var property in nonValidated)
                {
                    container.Clear(property);
                    changed.Add(property);
                }
            }

            return changed;
        }

        public static bool SetErrors(this ErrorsContainer container, string propertyName, ValidationResult result)
        {
            // When there are no failures for this name, the array is empty and the container
            // clears the property.
            var errors = result.Errors.Where(x => x.PropertyName == propertyName).Select(x => x.ErrorMessage).ToArray();
            return container.SetErrors(propertyName, errors);
        }
    }
}
