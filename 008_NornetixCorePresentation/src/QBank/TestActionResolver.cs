/*
 * Maps a test's kind and the user's state on it to the action offered: take, resume, submit or
 * review.
 */
using Nornetix.Core.Data.QBank;

namespace Nornetix.Core.Presentation.QBank
{
    public static class TestActionResolver
    {
        public static TestAction GetExamAction(TestKind kind, UserTestState state)
        {
            switch (state)
            {
                case UserTestState.Pending:
                    return TestAction.Take;
                case UserTestState.TimedOut:
                    // A timed-out SAE test is submitted. Other timed-out tests are resumed.
                    return kind == TestKind.SAE ? TestAction.Submit : TestAction.Resume;
                case UserTestState.Paused:
                case UserTestState.Running:
                    return TestAction.Resume;
                case UserTestState.Submitted:
                    return TestAction.Review;
            }
            // Any state not matched above falls back to Take, the same as Pending.
            return TestAction.Take;
        }
    }
}
