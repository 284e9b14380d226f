/*
 * Defines the data shapes of a CME survey. These are questions with typed options; the survey with
 * its user, title, questions and saved draft; and the results object of answers and completion
 * date that is sent back. Newtonsoft attributes keep null members out of the serialized JSON.
 */
using Nornetix.Core.BusinessLogic.Account;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public class CmeSurveyQuestionOption
    {
        public int Id { get; set; }
        public string Caption { get; set; }
        public CmeSurveyOptionType OptionType { get; set; }
        /// <summary>
        /// Both bounds are nullable, so an option may have neither limit, one, or both.
        /// </summary>
        public double? MinValue { get; set; }
        public double? MaxValue { get; set; }
    }

    public class CmeSurveyQuestion
    {
        public int Id { get; set; }
        public string Question { get; set; }
        public CmeSurveyQuestionType QuestionType { get; set; }
        public List<CmeSurveyQuestionOption> Options { get; set; }
    }

    public class CmeSurvey
    {
        public int CmeId { get; set; }

        /// <summary>
        /// With NullValueHandling.Ignore, a null User is left out when serializing, and a JSON null
        /// is skipped when deserializing.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public User User { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<CmeSurveyQuestion> Questions { get; set; }
        
        /// <summary>
        /// Has no attribute, so a null draft is written out as an explicit JSON null.
        /// </summary>
        public CmeSurveyResults DraftAnswer { get; set; }
    }

    public class CmeSurveyAnswer
    {
        public int Id { get; set; }

        /// <summary>
        /// Selected options are strings, while CmeSurveyQuestionOption.Id is an int.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Options { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Comment { get; set; }
    }

    public class CmeSurveyResults
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? CompleteDate { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<CmeSurveyAnswer> Answers { get; set; }

    }
}
