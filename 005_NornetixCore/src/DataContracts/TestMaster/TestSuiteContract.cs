/*
 * Holds test sets under a GroupId and MemberId pair, and Sets is null until it is assigned.
 */
using System.Collections.Generic;
// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.TestMaster
{
    public class TestSuiteContract
    {
        public string GroupId { get; set; }

        public string MemberId { get; set; }

        public List<TestSetContract> Sets { get; set; }
    }
}
