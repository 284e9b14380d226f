/*
 * Passes a string only when it parses as an int lying in the given range, which may be supplied as
 * text for MathIntRange.Parse.
 */
using Nornetix.CrossCutting.Data.RangeModels;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Validation
{
    public class ValueInRange : IValidationRule<string>
    {
        private readonly IIntRange range;

        public ValueInRange(string range)
            : this(MathIntRange.Parse(range))
        {
        }

        public ValueInRange(IIntRange range)
        {
            this.range = range;
        }

        public bool IsValid(string item)
        {
            // Blank, "3.5" or values beyond int fail here, unlike NumbersOnlyRule, where blank
            // passes.
            if (!int.TryParse(item, out var valueAsInt))
            {
                return false;
            }

            return valueAsInt.In(this.range);
        }
    }
}
