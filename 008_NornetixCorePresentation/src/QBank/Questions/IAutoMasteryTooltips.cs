/*
 * Tooltip strings chosen by progress, by a count of correct answers in a row, or by a nullable
 * correctness flag together with progress.
 */
namespace Nornetix.Core.Presentation.QBank.Questions
{
    public interface IAutoMasteryTooltips
    {
        string For(int progress);
        string ForRightAnswerAt40(int correctInRow);
        string ForWrongAnswerAt(int progress);
        string AnswerTimeoutMessage(bool? correct, int progress);
    }
}
