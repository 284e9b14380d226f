using System.Reflection;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Validation
{
    /// <summary>
    /// Fails while the field holds no value: null, blank text, no file, an enum value outside its
    /// members, or the Undefined placeholder of the value's type.
    /// </summary>
    public class FieldIsRequiredRule : IRequired
    {
        public bool IsValid(object item)
        {
            switch (item)
            {
                case null:
                    return false;
                case string text:
                    return !text.IsNullOrWhiteSpaceString();
                case IFile file:
                    return !file.IsNullOrEmpty();
                case Enum value when !Enum.IsDefined(value.GetType(), value):
                    return false;
            }

            var undefined = item.GetType().GetProperty("Undefined", BindingFlags.Public | BindingFlags.Static)?.GetValue(null)
                ?? item.GetType().GetField("Undefined", BindingFlags.Public | BindingFlags.Static)?.GetValue(null);

            return !item.Equals(undefined);
        }

        /// <summary>
        /// The rule as one of a field's rules for values of type T.
        /// </summary>
        public IValidationRule<T> For<T>() => new Typed<T>();

        private class Typed<T> : FieldIsRequiredRule, IValidationRule<T>
        {
            public bool IsValid(T item) => base.IsValid(item);
        }
    }
}
