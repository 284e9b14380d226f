/*
 * Holds the error code strings that a service reports in HttpError.Code. They cover tests,
 * questions, answers, timeouts, access rules and bad requests. WellKnownServiceException.ErrorCode
 * exposes the reported code, and HasErrorCode compares it with these values ignoring case.
 */
namespace Nornetix.Core.Infrastructure.Errors
{
    public static class ErrorCode
    {
        public const string General = "GENERAL";

        public const string TestNotFound = "TEST_NOT_FOUND";
        public const string TestNasNoQuestions = "TEST_HAS_NO_QUESTIONS";
        /// <summary>
        /// TestIsAlreadyTaken checks for this same text written as a literal, so changing the value
        /// here alone leaves that check unchanged.
        /// </summary>
        public const string TestAlreadyTaken = "TEST_ALREADY_TAKEN";
        public const string TestNotStarted = "TEST_NOT_STARTED";
        public const string QuestionNotFound = "QUESTION_NOT_FOUND";
        public const string AnswerNotFound = "ANSWER_NOT_FOUND";

        public const string TestTimeout = "TEST_TIMEOUT";

        public const string AccessDenied = "NO_ACCESS";
        public const string NotAllowed = "NOT_ALLOWED";

        public const string VirtualCurriculumQuestionAccessDenied = "NO_VC_QUESTION_ACCESS";
        public const string NeverBeenSeenQuestionAccessDenied = "NO_NBS_QUESTION_ACCESS";
        public const string NeverBeenSeenQuestionOutOfTestAccessDenied = "NO_NBS_QUESTION_OUT_OF_TEST_ACCESS";
        public const string DeprecatedClient = "DEPRECATED_CLIENT";
        public const string NotFound = "NOT_FOUND";
        public const string InvalidRequest = "INVALID_REQUEST";
    }
}
