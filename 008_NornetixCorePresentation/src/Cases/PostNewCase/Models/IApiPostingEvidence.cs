/*
 * API-backed evidence that holds settable Evidence data. Save returns an async method, and
 * FetchEvidence returns an async method whose result is an EvidenceItem.
 */
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

public interface IApiPostingEvidence
{
    Nornetix.Core.Data.Cases.PostNewCase.Evidence Data { get; set; }
    IAsyncMethod Save();
    IAsyncMethod<EvidenceItem> FetchEvidence();
}
