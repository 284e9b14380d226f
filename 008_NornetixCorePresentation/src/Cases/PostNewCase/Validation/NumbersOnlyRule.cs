/*
 * Passes strings made only of digits, and also passes blank input.
 */
using Nornetix.CrossCutting.Extensions;
using System.Text.RegularExpressions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Validation
{
    public class NumbersOnlyRule : IValidationRule<string>
    {
        public bool IsValid(string item)
        {
            // Null, empty and whitespace pass here; "12a" or "-5" then fail the regex.
            if (item.IsNullOrWhiteSpaceString())
            {
                return true;
            }

            return Regex.IsMatch(item, "^\\d*$");
        }
    }
}
