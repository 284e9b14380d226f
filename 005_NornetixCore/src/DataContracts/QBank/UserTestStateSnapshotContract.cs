/*
 * Pairs a UserTestState with a DateTime as one snapshot.
 */
using System;
using Nornetix.Core.Data.QBank;

// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.QBank
{
    public class UserTestStateSnapshotContract
    {
        public DateTime Date { get; set; }

        public UserTestState State { get; set; }
    }
}
