/*
 * Describes the all option of a selection filter: its title and kind.
 */
using System;

namespace Nornetix.Core.Data.QBank.Lookup
{
    public class SelectionAllOptionSpecification
    {
        public string Title { get; set; }

        public SelectionAllOptionType Type { get; set; }
    }
}
