/*
 * Holds registration choices as plain data: a country list of name and value pairs.
 */
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Account
{
    public class RegistrationOptions
    {
        public IList<Option> Countries { get; set; }
    }

    public class Option
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
