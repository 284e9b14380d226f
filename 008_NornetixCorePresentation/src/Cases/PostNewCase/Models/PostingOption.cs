/*
 * Holds one poll option's server data together with its evidence and video collections, and
 * exposes Attached and Changed notifications. One constructor builds both collections from the
 * case, poll and option ids; the other takes them ready-made. ReadDataFrom loads the option and
 * both child collections, while ReadShallowDataFrom stores only the option. Both complete
 * Attached, so subscribers get only the first read from it.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    using System;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using Data.Cases.PostNewCase;
    using CrossCutting.Logging;
    using CrossCutting;
    using Presentation.Cases.PostNewCase.Models.Others;
    using Presentation.Common.Methods;
    using BusinessLogic;
    using Http;
    public class PostingOption : INotifyAttach<PostingOption>, INotifyChange<PostingOption>
    {
        private Option data;
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
        private readonly Subject<PostingOption> attached = new();
        private readonly Subject<PostingOption> changed = new();

        public PostingOption(Func<int?> caseId, int pollId, int optionId, IApiService api, ITenantProvider tenantProvider)
        {
            this.Evidences = new(caseId, pollId, optionId, api, tenantProvider);
            this.Videos = new(caseId, pollId, optionId, api, tenantProvider);
        }

        public PostingOption(
            PostingEvidenceCollection evidenceCollection,
            AttacheableVideoCollection videoCollection)
        {
            this.Evidences = evidenceCollection;
            this.Videos = videoCollection;
        }

        public PostingEvidenceCollection Evidences { get; }

        public AttacheableVideoCollection Videos { get; }

        public void ReadDataFrom(Option optionData)
        {
            // True when data was already loaded, so Changed fires on reloads but not on the first
            // read.
            var isFirstAttachment = this.data != null;
            this.data = optionData;
            this.Evidences.ReadDataFrom(optionData.Evidences);
            this.Videos.ReadDataFrom(optionData.Videos);
            this.attached.OnNext(this);
            // Once completed, later OnNext calls on this subject reach no one; reloads are
            // reported through Changed.
            this.attached.OnCompleted();
            if (isFirstAttachment)
            {
                this.changed.OnNext(this);
            }
        }

        public void ReadShallowDataFrom(Option optionData)
        {
            this.data = optionData;
            this.attached.OnNext(this);
            this.attached.OnCompleted();
        }

        public IObservable<PostingOption> Attached => this.attached;

        public void WriteDataInto(OptionDetailsViewModel vm)
        {
            // Count and Total may be null: the scores fall back to 0, while Percentage receives
            // them unchanged.
            vm.Description.OnNext(this.data.Description);
            vm.Completeness.OnNext(new Others.Percentage(this.data.Count, this.data.Total));
            vm.CurrentScore.OnNext(this.data.Count ?? 0);
            vm.TotalScore.OnNext(this.data.Total ?? 0);
            vm.IsCurrentUserChoise.OnNext(this.data.IsCurrentUserChoise);
        }

        public bool RelatedTo(PostingOption video)
            => this.RelatesTo(video, x => x.data.Id);

        /// <summary>
        /// Requires data with a non-null Id, so it throws if called before any read.
        /// </summary>
        public bool IdentifiedBy(int id) => this.data.Id.Value == id;
        public IObservable<PostingOption> Changed => this.changed;
    }
}
