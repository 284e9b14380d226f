/*
 * Validates a single property of an object by giving FluentValidation a member-name selector, so
 * only the rules for that property run.
 */
using FluentValidation;
using FluentValidation.Internal;
using FluentValidation.Results;

namespace Nornetix.Core.Presentation.Common
{
    public static class ValidatorExtensions
    {
        public static ValidationResult Validate(this IValidator validator, object target, string propertyName)
        {
            var context = new ValidationContext<object>(
                target,
                new PropertyChain(),
                ValidatorOptions.Global.ValidatorSelectors.MemberNameValidatorSelectorFactory(new[] {propertyName}));

            // IsValid and Errors in the result reflect only the selected property's rules.
            var result = validator.Validate(context);

            return result;
        }
    }
}
