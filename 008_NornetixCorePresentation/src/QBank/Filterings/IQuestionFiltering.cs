/*
 * Describes a question filter for the view: its kind, the model a view binds to, and a display
 * style.
 */
namespace Nornetix.Core.Presentation.QBank.Filterings
{
    public interface IQuestionFiltering
    {
        QuestionFilteringType Type { get; }
        object Model { get; }
        QuestionFilteringStyle Style { get; }
    }

    public enum QuestionFilteringType
    {
        Selection = 1
    }

    public enum QuestionFilteringStyle
    {
        None,
        Specialty
    }
}
