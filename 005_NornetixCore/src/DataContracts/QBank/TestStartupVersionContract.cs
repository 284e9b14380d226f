/*
 * Bundles a TestContract with a startup request type and a RequireConfirmation flag.
 */
using System;

// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.QBank
{
    public class TestStartupVersionContract
    {
        public bool RequireConfirmation { get; set; }

        public TestStartupRequestTypeContract Type { get; set; }

        public TestContract Test { get; set; }
    }
}
