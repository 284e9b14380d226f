/*
 * Turns a related question into a view model whose localized text is its Id in square brackets,
 * followed by its Title.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.CrossCutting.Extensions;
using static System.String;

namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public class RelatedQuestionViewModel : ILocalizable
    {
        /// <summary>
        /// One shared instance with Id 0 and an empty Title.
        /// </summary>
        public static RelatedQuestionViewModel Undefined { get; } = new RelatedQuestionViewModel();

        public int    Id    { get; set; }
        public string Title { get; set; } = Empty;

        public string ToLocalizedString() => "[{0}] {1}".FormatWith(Id, Title);
    }
}
