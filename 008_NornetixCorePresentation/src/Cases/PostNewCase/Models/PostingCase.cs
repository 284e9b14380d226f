/*
 * PostingCase gathers the separate models that make up one case draft (patient info, procedures,
 * images, videos, polls, topic, metadata, sharing lists, case series) and runs them as a unit.
 * Every part gets the same case-id lambda, which reads PatientInfo.Id at call time, so all parts
 * see the id once PatientInfo holds it. Fetch loads a draft from the API and hands each slice to
 * its part. WriteDataInto copies the parts into the form view model. BeginCaseCreation clears the
 * parts that support resetting, and Submit and Delete go through the API.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;
using System.Runtime;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    public class PostingCase : IPostingCase
    {
        public PostingCase(IApiService api, ITenantProvider tenantProvider)
        {
            this.api = api;
            this.tenantProvider = tenantProvider;

            // These lambdas read the PatientInfo property, which is only assigned a few lines
            // below. They are safe only because none is invoked before the constructor finishes.
            Procedures = new PostingProcedureCollection(() => PatientInfo.Id, this.api, tenantProvider);
            Images = new PostingImageCollection(() => PatientInfo.Id, this.api, tenantProvider);
            Videos = new PostingVideoCollection(() => PatientInfo.Id, this.api, tenantProvider);
            Polls = new PostingPollCollection(() => PatientInfo.Id, this.api, tenantProvider);
            
            // PatientInfo receives the Procedures collection itself, not a case-id lambda, so it
            // must be built after Procedures.
            PatientInfo = new PostingCasePatientInfo(this.api, tenantProvider, Procedures);
            RelatedUsers = new PostingCaseRelatedUserCollection(() => PatientInfo.Id, this.api, tenantProvider);
            RelatedGroups = new PostingCaseRelatedGroupCollection(() => PatientInfo.Id, this.api, tenantProvider);
            RelatedEmails = new PostingCaseRelatedEmailCollection(() => PatientInfo.Id, this.api, tenantProvider);
            // Topic and CaseSeries also get the Polls collection, so they can act on the case's
            // polls.
            Topic = new TopicReference(() => PatientInfo.Id, this.api, tenantProvider, Polls);
            Metadata = new PostingCaseMetadata(() => PatientInfo.Id, this.api, tenantProvider);
            CaseSeries = new PostingCaseSeries(() => PatientInfo.Id, this.api, tenantProvider, Polls);

            // Topic is not in this list, so BeginCaseCreation never resets it. Only the listed
            // parts that implement IAbleToReset are cleared.
            dataParts = new DataParts(PatientInfo, Procedures, Images, Videos, Polls, Metadata, RelatedUsers, RelatedGroups, RelatedEmails, CaseSeries);
        }

        public ObjectLink LinkToDetails => PatientInfo.LinkToDetails;

        public void BeginCaseCreation()
        {
            dataParts.Reset();
        }

        public PostingCasePatientInfo PatientInfo { get; }
        public TopicReference Topic { get; }
        public PostingProcedureCollection Procedures { get; }
        public PostingImageCollection Images { get; }
        public PostingVideoCollection Videos { get; }
        public PostingPollCollection Polls { get; }
        public PostingCaseMetadata Metadata { get; }
        public PostingCaseRelatedUserCollection RelatedUsers { get; }
        public PostingCaseRelatedGroupCollection RelatedGroups { get; }
        public PostingCaseRelatedEmailCollection RelatedEmails { get; }
        public PostingCaseSeries CaseSeries { get; }

        public IAsyncMethod Delete()
        {
            return IAsyncMethod.Create(async (ct) =>
            {
                // PatientInfo.Id is nullable and .Value throws when the case has no id yet. The
                // log text captures the id when Delete() is called, not when the method runs.
                await api.Cases.DeleteCase(tenantProvider.Current.Id, PatientInfo.Id.Value, ct);
            }).Log($"Deleting case [{PatientInfo.Id}]");
        }

        public IAsyncMethod Submit()
        {
            return Metadata.Submit();
        }
        public IAsyncMethod Fetch(int caseId)
        {
            return IAsyncMethod.Create(async (ct) =>
            {
                // Procedures are read after PatientInfo, from the nested PatientInfo.Procedures.
                // RelatedGroups is not filled here. Polls are loaded afterwards through their own
                // API call, not from the draft.
                var caseInfo = await api.Cases.GetDraft(tenantProvider.Current.Id, caseId, ct);
                Topic.ReadDataFrom(caseInfo.Topic);
                Images.ReadDataFrom(caseInfo.Images);
                Videos.ReadDataFrom(caseInfo.Videos);
                PatientInfo.ReadDataFrom(caseInfo.PatientInfo);
                Procedures.ReadDataFrom(caseInfo.PatientInfo.Procedures);
                Metadata.ReadDataFrom(caseInfo.Metadata);
                RelatedUsers.ReadDataFrom(caseInfo.UsersSharedWith);
                RelatedEmails.ReadDataFrom(caseInfo.EmailsSharedWith);
                CaseSeries.ReadDataFrom(caseInfo.CaseSeries);
                Topic.EnsureSet().InvokeAsync(ct);
                Polls.Fetch().InvokeAsync(ct);
            }).Log($"Fetching case [{caseId}]");
        }

    

        public void WriteDataInto(PostNewCaseViewModel vm)
        {
            // Patient info and topic go into one view-model section. Images and Videos both write
            // into the same Attachments view model.
            vm.PatientInfo.ReadDataFrom(PatientInfo.ToDto(), Topic.ToDto());
            Images.WriteDataInto(vm.Attachments);
            Videos.WriteDataInto(vm.Attachments);
            Metadata.WriteDataInto(vm.Post);
        }

        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;
        private readonly DataParts dataParts;

        class DataParts : IAbleToReset
        {
            /// <summary>
            /// Holds the parts as plain objects, so any type can be passed and only resettable ones
            /// are acted on.
            /// </summary>
            public DataParts(params object[] dataParts)
            {
                this.dataParts = dataParts;
            }

            public void Reset()
            {
                foreach (var i in dataParts)
                {
                    // Parts that do not implement IAbleToReset are skipped silently.
                    if (i is IAbleToReset resetable) resetable.Reset();
                }
            }

            private readonly object[] dataParts;
        }
    }


}
