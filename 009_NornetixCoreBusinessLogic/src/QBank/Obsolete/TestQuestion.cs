/*
 * Holds the client state of one question: its position in the test, the selected answer (null when
 * there is none) and the answer options the user has eliminated, which starts as an empty set.
 * Index can only be set inside this assembly. TestModel.Fetch sets it from the question's
 * position.
 */
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Data.QBank.Lookup;
using System;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.QBank.Obsolete
{
    public class TestQuestion
	{
        public TestQuestion()
        {
            EliminatedAnswers = new HashSet<int>();
        }

        public int Index { get; internal set; }

        public int? Answer { get; set; }

        public HashSet<int> EliminatedAnswers { get; private set; }

        public Question Question { get; set; }
	}
}
