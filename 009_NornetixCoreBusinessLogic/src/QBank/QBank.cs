using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.Models;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Qbank;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Data.Videos;
using Nornetix.CrossCutting.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.QBank
{
    /// <summary>
    /// A question reference plus its levels and scope. Error is set when the question could not be
    /// loaded.
    /// </summary>
    public class LinkedQuestion
    {
        public int Identifier { get; internal set; }

        public int? ComplexityLevelId { get; set; }

        public int? ImportanceLevelId { get; set; }

        public bool InScope { get; set; }

        public Question Question { get; internal set; }

        public Error Error { get; internal set; }
    }

    /// <summary>
    /// Tenant-scoped QBank operations. Each call is forwarded to the HTTP service.
    /// </summary>
    public class QBankService : IQBankService
    {
        private readonly IQBankHttpService _httpService;

        public QBankService(IQBankHttpService qBankHttpService)
        {
            this._httpService = qBankHttpService;
        }

        public Task<IEnumerable<TestStartupVersion>> LoadStartupVersions(string testCode)
        {
            return this._httpService.LoadStartupVersions(Tenant.Current, testCode);
        }

        /// <summary>
        /// Load full test info for the user.
        /// </summary>
        /// <param name="testCode"></param>
        /// <returns></returns>
        public Task<UserTest> LoadTest(string testCode)  
        {
            return this._httpService.LoadTest(Tenant.Current, testCode);
        }
        
        /// <summary>
        /// Start user test. 
        /// In case user already started the test it will return number of options, remains seconds until end and list of failed options.
        /// In case user already completed the test it will just return it.
        /// </summary>
        /// <param name="testCode"></param>
        /// <returns></returns>
        public Task<UserTest> StartTest(string testCode)
        {
            return this._httpService.StartTest(Tenant.Current, testCode);
        }

        /// <summary>
        /// Hand in the test. The test must be answered fully or partially.
        /// In case call fails because answers lost. Client can ask the server answers to submit, 
        /// or client can use cached answers to send it back to the server in subsequent call.
        /// </summary>
        /// <param name="testCode"></param>
        /// <returns></returns>
        public Task<UserTest> SubmitTest(string testCode)
        {
            return this._httpService.SumbitTest(Tenant.Current, testCode);
        }

        public Task<TestDryRun> StartDryRun(string testCode, TestDryRunOptions options)
        {
            return this._httpService.StartDryRun(Tenant.Current, testCode, options);
        }

        /// <summary>
        /// Register answer option. 
        /// Return questions and answer that was accepted.
        /// </summary>
        /// <param name="testCode"></param>
        /// <param name="qid"></param>
        /// <param name="answer"></param>
        /// <returns></returns>
        public Task<QuestionAnswer> MakeAnswer(string testCode, string qid, int answer)
        {
            return this._httpService.MakeAnswer(Tenant.Current, testCode, qid, answer);
        }

        /// <summary>
        /// Get answers. Can be used by the client when he wants unsent answers to submit.
        /// </summary>
        /// <param name="testCode"></param>
        /// <returns></returns>
        public Task<IEnumerable<QuestionAnswer>> GetAnswers(string testCode)
        {
            return this._httpService.GetAnswers(Tenant.Current, testCode);
        }

        public Task TagQuestion(string question, bool isTagged)
        {
            return this._httpService.TagQuestion(Tenant.Current, question, isTagged);
        }

        /// <summary>
        /// Delete test results for all users and user test
        /// </summary>
        /// <param name="testCode"></param>
        /// <returns></returns>
        public Task DeleteTestResults(string testCode)
        {
            return this._httpService.DeleteTestResults(Tenant.Current, testCode);
        }

        /// <summary>
        /// Delete test and it's results for current user
        /// </summary>
        /// <param name="testCode">Test code</param>
        /// <returns></returns>
        public Task DeleteTest(string memberId, string testCode)
        {
            return this._httpService.DeleteTest(Tenant.Current, memberId, testCode);
        }

        public Task<Question> LoadQuestion(string qRef, System.Threading.CancellationToken ct)
        {
            return _httpService.LoadQuestion(Tenant.Current, qRef, ct);
        }

        /// <summary>
        /// Takes a full URL, so no tenant is passed.
        /// </summary>
        public Task<UserTest> StartTestByLink(string url)
        {
            return _httpService.StartTestByLink(url);
        }

        /// <summary>
        /// Overload that also passes a token to the HTTP service.
        /// </summary>
        public async Task DeleteTestResults(string testCode, string token)
        {
            await _httpService.DeleteTestResults(Tenant.Current, testCode, token);
        }
    }

    public class Question
    {
        /// <summary>
        /// SEO and share URI. Question can be opened by anonymous users.
        /// </summary>
        [JsonProperty(PropertyName = "reference")]
        public string QuestionReference { get; set; }

        /// <summary>
        /// Question internal identifier (unique inside specific school). May be missing for responsive questions. For mock questions will not be present at all.
        /// </summary>
        [JsonProperty(PropertyName = "qid")]
        public int? Identifier { get; set; }

        /// <summary>
        /// Link to flashcard set.
        /// </summary>
        [JsonProperty(PropertyName = "topic")]
        public ObjectLink Topic { get; set; }

        /// <summary>
        /// Question speciality
        /// </summary>
        [JsonProperty(PropertyName = "speciality")]
        public ObjectLink Speciality { get; set; }

        [JsonProperty(PropertyName = "body")]
        public QuestionBody Body { get; set; }

        /// <summary>
        /// Number of correct answer.
        /// </summary>
        [JsonProperty(PropertyName = "answer")]
        public int? Answer { get; set; }

        /// <summary>
        /// Discussion of the question.
        /// </summary>
        [JsonProperty(PropertyName = "discussion")]
        public string Discussion { get; set; }

        [JsonProperty(PropertyName = "responseImages")]
        public QuestionImage[] ResponseImages { get; set; }

        /// <summary>
        /// Response videos
        /// </summary>
        [JsonProperty(PropertyName = "responseVideos")]
        public QuestionVideo[] ResponseVideos { get; set; }

        /// <summary>
        /// Remains for backward compatibility.
        /// </summary>
        [Obsolete]
        public ReferenceItem[] References { get; set; } = null;

        /// <summary>
        /// References count set to question.
        /// </summary>
        [JsonProperty(PropertyName = "referencesCount")]
        public int ReferencesCount { get; set; }

        /// <summary>
        /// Question notes.
        /// </summary>
        public List<QuestionNote> QuestionNotes { set; get; }

        /// <summary>
        /// Available in result mode
        /// </summary>
        public AnswersDistribution AnswersDistribution { get; internal set; }

        /// <summary>
        /// Indicate the question is tagged. Can be ignored in case the question 
        /// was just received from the server due to server design issue.
        /// </summary>
        [JsonProperty(PropertyName = "tagged")]
        public bool IsTagged { set; get; }

        [JsonProperty(PropertyName = "progress")]
        public int Progress { get; set; }

        [JsonProperty(PropertyName = "autoUpdateProgress")]
        public bool AutoUpdateProgress { get; set; }

        [JsonProperty(PropertyName = "autoUpdateProgressConfig")]
        public AutoUpdateProgressConfig AutoUpdateProgressConfig { get; set; }

        /// <summary>
        /// Computed and read-only. It serializes as "QID n: topic", and when both are missing it
        /// gives "QID : ".
        /// </summary>
        [JsonProperty(PropertyName = "title")]
        public string Title { get { return $"QID {Identifier}: {Topic?.Title}"; } }

        public ObjectLink AsObjectLink()
        {
            return new ObjectLink(QuestionReference, $"QID {Identifier}: {Topic?.Title}");
        }

        public bool HasMedia()
        {
            // Null arrays count as empty, because a null length compared with > 0 is false.
            return Body?.Images?.Length > 0
                || Body?.Videos?.Length > 0
                || ResponseImages?.Length > 0
                || ResponseVideos?.Length > 0;

        }

        /// <summary>
        /// Percentage of answers that chose the given option, rounded down. For example 7 of 30
        /// gives floor(23.33), which is 23. It returns 0 when there is no distribution or no
        /// answers, with count and total left at 0.
        /// </summary>
        public double GetOptionDistribution(int number, out int count, out int total)
        {
            count = 0;
            total = 0;

            if (AnswersDistribution != null)
            {
                total = AnswersDistribution.TotalAnswers;
                // An option that no one chose keeps count 0.
                AnswersDistribution.AnswersPerOption.TryGetValue(number, out count);
            }

            if (total == 0)
                return 0;

            return Math.Floor(100d * count / total);
        }
    }

    public class QuestionAnswer
    {
        /// <summary>
        /// Parameterless constructor used for deserialization.
        /// </summary>
        internal QuestionAnswer()
        {

        }

        public QuestionAnswer(string question, int answer)
        {
            this.QuestionReference = question;
            this.Answer = answer;
        }

        public string QuestionReference { set; get; }

        public int Answer { set; get; }
    }

    public class AnswersDistribution
    {
        public int TotalAnswers { set; get; }

        public IDictionary<int, int> AnswersPerOption { set; get; }
    }

    [Obsolete]
    public class ReferenceItem
    {
        /// <summary>
        /// Markdowned string that represents a reference to the attached text or video.
        /// </summary>
        [JsonProperty(PropertyName = "reference")]
        public string Reference { get; set; }
    }

    /// <summary>
    /// A test together with the user's questions and answers. The clock difference lets the client
    /// align timing with the server.
    /// </summary>
    public class UserTest
    {
        [JsonProperty(PropertyName = "clientServerTimeDifference")]
        public TimeSpan ClientServerTimeDifference { get; set; }

        [JsonProperty(PropertyName = "test")]
        public Test Test { get; set; }

        /// <summary>
        /// Serialize questions to the user. This time the user has answers and can view results or remained options.
        /// </summary>
        [JsonProperty(PropertyName = "questions")]
        public Question[] Questions { get; set; }

        /// <summary>
        /// User answers. Can be used internally by the client after test got started. 
        /// Can be used externally to present user answers when test summary is provided.
        /// </summary>
        [JsonProperty(PropertyName = "answers")]
        public QuestionAnswer[] Answers { get; set; }
    }

    public class QuestionBody
    {
        /// <summary>
        /// Question text in markdown format.
        /// </summary>
        [JsonProperty(PropertyName = "text")]
        public string QuestionText { get; set; }

        /// <summary>
        /// All answer options in string representation.
        /// </summary>
        [JsonProperty(PropertyName = "options")]
        public AnswerOption[] AnswerOptions { get; set; }

        /// <summary>
        /// Optional, challenging image 
        /// </summary>
        [JsonProperty(PropertyName = "images")]
        public QuestionImage[] Images { get; set; }

        [JsonProperty(PropertyName = "videos")]
        public QuestionVideo[] Videos { get; set; }

        public string ErrorStatus { get; set; }
    }

    public class AnswerOption
    {
        /// <summary>
        /// Answer option number.
        /// </summary>
        public int OptionNumber { get; set; }

        /// <summary>
        /// Option text.
        /// </summary>
        [JsonProperty(PropertyName = "text", NullValueHandling = NullValueHandling.Ignore)]
        public string OptionText { get; set; }
    }

    public class QuestionVideo
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "video")]
        public VideoContent VideoContent { get; set; }
    }

    public class QuestionImage
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "link")]
        public string Link { get; set; }
    }
}
