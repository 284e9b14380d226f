/*
 * Save copies the local data into the API wrapper, invokes the wrapper's Save, and raises Saved
 * only if that call returns without throwing. The first constructor builds a
 * PostingCaseApiRelatedQuestion; the second takes any IApiRelatedQuestion. The remaining methods
 * copy Id and Title between the data and a view model or search hit.
 */
using System.Reactive.Subjects;

using Nornetix.CrossCutting.Logging;
using Nornetix.CrossCutting;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    /// <summary>
    /// A related question of a poll. It keeps its own data and hands it to the api wrapper when
    /// saved.
    /// </summary>
    public class PostingCaseRelatedQuestion : INotifySave<PostingCaseRelatedQuestion>
    {
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
        private readonly IApiRelatedQuestion apiData;
        
        private readonly Subject<PostingCaseRelatedQuestion> saved = new();
        private RelatedQuestion data = new RelatedQuestion();

        public PostingCaseRelatedQuestion(Func<int?> caseId, Func<int?> pollId, IApiService api, ITenantProvider tenantProvider) {
            // The default wrapper is built from the same case and poll id delegates.
            this.apiData = new PostingCaseApiRelatedQuestion(caseId, pollId, api, tenantProvider);
        }

        public PostingCaseRelatedQuestion(IApiRelatedQuestion apiData) {
            this.apiData = apiData;
        }

        public IObservable<PostingCaseRelatedQuestion> Saved => saved;

        /// <summary>
        /// Two related questions are matched by the Id of their data.
        /// </summary>
        public bool RelatesTo(PostingCaseRelatedQuestion relatedQuestion) => this.RelatesTo(relatedQuestion, x => x.data.Id);

        public IAsyncMethod Save() => IAsyncMethod
            .Create(async ct =>
            {
                // Data is handed over just before each save, so changes made through ReadDataFrom
                // after construction still reach the request.
                apiData.Data = data;
                await apiData.Save().InvokeAsync(ct);
                saved.OnNext(this);
            });

        /// <summary>
        /// Only local data is set; Save hands it to the api wrapper.
        /// </summary>
        public void ReadDataFrom(RelatedQuestion relatedQuestion) => data = relatedQuestion;

        /// <summary>
        /// Only Id and Title are copied; any other field of the previous data is dropped.
        /// </summary>
        public void ReadDataFrom(RelatedQuestionViewModel viewModel) =>
            data = new RelatedQuestion()
            {
                Id = viewModel.Id,
                Title = viewModel.Title
            };

        /// <summary>
        /// The search hit takes the Id as a string.
        /// </summary>
        public void WriteDataInto(SearchHit hit)
        {
            hit.Id = data.Id.ToString();
            hit.Title = data.Title;
        }

        public void WriteDataInto(RelatedQuestionViewModel vm)
        {
            vm.Id = data.Id;
            vm.Title = data.Title;
        }
    }
}
