/*
 * Actions available on a test: take, resume, submit or review.
 */
namespace Nornetix.Core.Presentation.QBank
{
    public enum TestAction
    {
        Take,
        Resume,
        Submit,
        Review
    }
}
