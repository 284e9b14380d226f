/*
 * Chooses how starting a test should be confirmed. If the first version's test has already
 * started, no confirmation is needed. A single version follows its own RequireConfirmation flag.
 * More than one version gives Multiple.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.BusinessLogic.QBank.Helpers
{
    public static class TestStartupVersionsTypeHelper
    {
        public static TestStartupType GetTestStartupType(IEnumerable<TestStartupVersion> testStartupVersions)
        {
            // Reuses the input if it is already a list, so the sequence is not enumerated more
            // than once.
            var lTestStartupVersions = testStartupVersions as IList<TestStartupVersion> ?? testStartupVersions.ToList();

            // First() throws on an empty sequence, so at least one version is required.
            if (lTestStartupVersions.First().Test.IsStarted)
                return TestStartupType.NoConfirmationRequired;

            if (lTestStartupVersions.Count() == 1)
                return lTestStartupVersions.First().RequireConfirmation
                    ? TestStartupType.ConfirmationRequired
                    : TestStartupType.NoConfirmationRequired;

            return TestStartupType.Multiple;
        }
    }
}
