/*
 * Connects a view model to FluentValidation: results go into a private ErrorsContainer, and
 * OnErrorsChanged is called once for each property whose messages changed. Validate() checks the
 * whole target, Validate(name) checks one property and only does so while ValidateInline is true,
 * and SetErrors applies messages given directly.
 */
using FluentValidation;
using System;
using System.Collections;

namespace Nornetix.Core.Presentation.Common
{
    public class ViewModelValidation
    {
        private readonly ErrorsContainer _container = new ErrorsContainer();

        public ViewModelValidation(object target, IValidator validator)
        {
            Target = target;
            Validator = validator;
        }

        public object Target { get; }

        public IValidator Validator { get; }

        public bool ValidateInline { get; set; } = false;

        public Action<string> OnErrorsChanged { get; set; }

        public bool HasErrors => _container.HasErrors;

        public IEnumerable GetErrors(string propertyName) =>
            _container.GetErrors(propertyName);

        public bool Validate()
        {
            // Full validation also clears and reports properties whose earlier errors are now
            // gone.
            var result = Validator.Validate(new ValidationContext<object>(Target));

            var changedProperties = _container.SetErrors(result);

            foreach (var propertyName in changedProperties)
            {
                OnErrorsChanged(propertyName);
            }

            return result.IsValid;
        }

        public void Validate(string propertyName)
        {
            // With ValidateInline false, which is the default, per-property calls do nothing, so
            // errors update only on a full Validate.
            if (ValidateInline)
            {
                var result = Validator.Validate(Target, propertyName);

                if (_container.SetErrors(propertyName, result))
                {
                    OnErrorsChanged(propertyName);
                }
            }
        }

        /// <summary>
        /// Messages from outside the validator go through the same change check, and an empty array
        /// clears the property.
        /// </summary>
        public void SetErrors(string propertyName, object[] errors)
        {
            if (_container.SetErrors(propertyName, errors))
            {
                OnErrorsChanged(propertyName);
            }
        }
    }
}
