/*
 * Groups tests under one exam type. Each TestContract also has its own nullable ExamType, and
 * nothing here keeps the two aligned.
 */
using System.Collections.Generic;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.DataContracts.QBank;
// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.TestMaster
{
    public class TestSetContract
    {
        public TestExamType ExamType { get; set; }

        public IEnumerable<TestContract> Tests { get; set; }
    }
}
