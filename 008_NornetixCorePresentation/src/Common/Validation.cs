/*
 * Records which property names a FluentValidation validator has rules for, so CanValidateProperty
 * can skip properties without rules; the check is an exact, case-sensitive name match.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;

namespace Nornetix.Core.Presentation.Common
{
    public class Validation : IValidation
    {
        private readonly HashSet<string> _propertiesToValidate;

        public Validation(IValidator validator)
        {
            var descriptor = validator.CreateDescriptor();

            // The keys of the descriptor's member lookup are the property names that have at least
            // one rule.
            var properies =
                descriptor.GetMembersWithValidators().Select(x => x.Key);

            _propertiesToValidate = new HashSet<string>(properies);

            Validator = validator;
        }

        public bool ValidatePropertyOnChange { get; set; } = false;

        public IValidator Validator { get; }

        public bool CanValidateProperty(string propertyName) => _propertiesToValidate.Contains(propertyName);
    }
}
