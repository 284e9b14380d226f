using Nornetix.Core.Data.Groups;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Groups
{
    /// <summary>
    /// EnumMember values give the text names used when serialized; keep them when renaming.
    /// </summary>
    public enum CmeSurveyQuestionType
    {
        [EnumMember(Value = "Option")]
        Option = 0,

        [EnumMember(Value = "List")]
        List = 1,

        [EnumMember(Value = "Values")]
        Values = 2        
    }

    /// <summary>
    /// Slider options take a range value rather than a choice.
    /// </summary>
    public enum CmeSurveyOptionType
    {
        [EnumMember(Value = "Option")]
        Option = 0,

        [EnumMember(Value = "Slider")]
        Slider = 1
    }

    /// <summary>
    /// Provides access to CME survey.
    /// </summary>
    public interface ICmeSurveyService
    {
        /// <summary>
        /// Get a CME survey from the server by CME ID.
        /// </summary>
        Task<CmeSurvey> GetById(int cmeId);

        /// <summary>
        /// Each call has a version with a CancellationToken and one without.
        /// </summary>
        Task<CmeSurvey> GetById(int cmeId, CancellationToken ct);

        /// <summary>
        /// Save the CME survey as a draft (incomplete results).
        /// </summary>
        /// <param name="results">Course evaluation results.</param>
        Task SaveDraft(int cmeId, CmeSurveyResults results);

        /// <summary>
        /// A draft can be saved over again until Submit is called.
        /// </summary>
        Task SaveDraft(int cmeId, CmeSurveyResults results, CancellationToken ct);

        /// <summary>
        /// Submit the complete CME survey.
        /// </summary>
        /// <param name="results">Course evaluation results.</param>
        Task Submit(int cmeId, CmeSurveyResults results);

        /// <summary>
        /// Submit sends the complete results; SaveDraft takes partial ones.
        /// </summary>
        Task Submit(int cmeId, CmeSurveyResults results, CancellationToken ct);
    }
}
