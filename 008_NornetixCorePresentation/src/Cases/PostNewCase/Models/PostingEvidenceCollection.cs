/*
 * Holds the evidence items for one poll option, and all of them share one PostingOptionSummary.
 * Items are created only through NewFor, NewAgainst or ReadDataFrom, each of which hands a factory
 * to the base New. CreateEvidence uses the injected createEvidence delegate when one is given.
 * Otherwise it builds a PostingEvidence from the stored case, poll, option and API values.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Http;
using data = Nornetix.Core.Data;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

public class PostingEvidenceCollection : PostingItemCollection<PostingEvidence>
{
	private readonly Func<(int pubmedId, bool isFor, PostingOptionSummary summary), PostingEvidence> createEvidence;
	private readonly Func<int?> caseId;
	private readonly int pollId;
	private readonly int optionId;
	private readonly IApiService api;
	private readonly ITenantProvider tenantProvider;

	/// <summary>
	/// Passed to every item this collection creates.
	/// </summary>
	public PostingOptionSummary Summary { get; } = new();

	public PostingEvidenceCollection(Func<int?> caseId, int pollId, int optionId, IApiService api, ITenantProvider tenantProvider)
		: base(
			create: null,
			relatesTo: (x, y) => x.RelatesTo(y)
		)
	{
		this.caseId = caseId;
		this.pollId = pollId;
		this.optionId = optionId;
		this.api = api;
		this.tenantProvider = tenantProvider;
	}

	/// <summary>
	/// This constructor leaves the case, poll, option and API fields unset, so every item has to
	/// come from the delegate.
	/// </summary>
	public PostingEvidenceCollection(Func<(int Id, bool isFor, PostingOptionSummary Summary), PostingEvidence> createEvidence)
		: base(create: null, relatesTo: (x, y) => x.RelatesTo(y))
	{
		this.createEvidence = createEvidence;
	}

	public PostingEvidence NewFor(int pubmedId)
	{
		return New(() => CreateEvidence(pubmedId, isFor: true));
	}

	public PostingEvidence NewAgainst(int pubmedId)
	{
		return New(() => CreateEvidence(pubmedId, isFor: false));
	}

	public void ReadDataFrom(data.Cases.PostNewCase.Evidence[] evidences)
	{
		// Nothing is reset here, so reading appends to any items already present.
		foreach (data.Cases.PostNewCase.Evidence evidence in evidences)
		{
			Add(New(() =>
			{
				// The server flag is inverted: IsAgainst false gives isFor true. MarkSaved is
				// called because the record already exists on the server, which lets WriteDataInto
				// fetch its preview.
				var result = CreateEvidence(evidence.Pmid, !evidence.IsAgainst);
				result.MarkSaved();
				return result;
			}));
		}
	}

	private PostingEvidence CreateEvidence(int pubmedId, bool isFor)
	{
		if (createEvidence != null)
		{
			return createEvidence((pubmedId, isFor, Summary));
		}

		return new PostingEvidence(caseId, pollId, optionId, pubmedId, isFor, api, tenantProvider, Summary);
	}
}
