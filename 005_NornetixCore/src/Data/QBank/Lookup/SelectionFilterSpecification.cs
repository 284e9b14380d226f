/*
 * Configures a selection filter: single or multiple choice, its all option, and the options it
 * offers.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Data.QBank.Lookup
{
    public class SelectionFilterSpecification
    {
        public SelectionType Type { get; set; }

        public SelectionAllOptionSpecification All { get; set; }

        public IEnumerable<QuestionFilterOption> Options { get; set; }
    }
}
