/*
 * Marked obsolete; wraps one reference string used by QuestionContract.References.
 */
using System;
// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.QBank
{
    [Obsolete]
    public class ReferenceItemContract
    {
        public string Reference { get; set; }
    }
}
