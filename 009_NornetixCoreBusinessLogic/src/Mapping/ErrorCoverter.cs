/*
 * Maps a nullable error contract to the business-logic Error by copying its code and message, and
 * returns null for null input.
 */
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.DataContracts.Common;

namespace Nornetix.Core.BusinessLogic.Mapping;

public static class ErrorCoverter
{
    public static Error? AsError(this ErrorContract? contract)
    {
        if (contract == null) return null;

        return new Error
        {
            Code = contract.Code,
            Message = contract.Message
        };
    }
}
