/*
 * Checks a WellKnownServiceException's error code with a case-insensitive ordinal match, so
 * "test_already_taken" matches, while a missing code always gives false.
 */
using System;

namespace Nornetix.Core.Infrastructure.Exceptions
{
    public static class WellKnownServiceExceptionExtensions
    {
        public static bool TestIsAlreadyTaken(this WellKnownServiceException e)
        {
            return e.HasErrorCode("TEST_ALREADY_TAKEN");
        }

        public static bool HasErrorCode(this WellKnownServiceException e, string code)
        {
            return e.ErrorCode != null && e.ErrorCode.Equals(code, StringComparison.OrdinalIgnoreCase);
        }
    }
}
