/*
 * Passes strings at least the given length long; null counts as empty, so null fails any minimum
 * above zero.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Validation
{
    public class FieldLengthShouldBeAtLeast : IValidationRule<string>
    {
        private readonly int length;

        public FieldLengthShouldBeAtLeast(int length)
        {
            this.length = length;
        }

        public bool IsValid(string item) => (item ?? string.Empty).Length >= this.length;
    }
}
