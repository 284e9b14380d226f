/*
 * Keeps the list of related questions used while a case poll is being posted, and converts it
 * between server records and view models. ReadDataFrom calls Reset, then builds one question per
 * server record with New, fills it from that record and adds it. WriteDataInto clears the target
 * view-model collection and refills it in this collection's order. Both constructors give the base
 * collection the same RelatesTo matching rule.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Http;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using data = Nornetix.Core.Data;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

public class PostingCaseRelatedQuestionCollection : PostingItemCollection<PostingCaseRelatedQuestion>
{
	private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

	public PostingCaseRelatedQuestionCollection(
		Func<int?> caseId,
		Func<int?> pollId,
		IApiService api,
		ITenantProvider tenantProvider
	)
		: base(
			create: () => new PostingCaseRelatedQuestion(caseId, pollId, api, tenantProvider),
			relatesTo: (x, y) => x.RelatesTo(y)
		) { }

	public PostingCaseRelatedQuestionCollection(Func<PostingCaseRelatedQuestion> createQuestion)
		: base(create: createQuestion, relatesTo: (x, y) => x.RelatesTo(y))
	{
	}

	public PostingCaseRelatedQuestion New()
	{
		// Passes a null factory, which leaves the choice of factory to the base collection.
		return New(create: null);
	}

	public void ReadDataFrom(data.Cases.PostNewCase.RelatedQuestion[] pollRelatedQuestions)
	{
		// Reset runs before the loop, and an empty array then leaves the collection empty.
		Reset();
		foreach (data.Cases.PostNewCase.RelatedQuestion relatedQuestion in pollRelatedQuestions)
		{
			PostingCaseRelatedQuestion question = New();
			question.ReadDataFrom(relatedQuestion);
			Add(question);
		}
	}

	public void WriteDataInto(EditableCollection<RelatedQuestionViewModel> questions)
	{
		// Clearing first makes the view-model collection hold one item per question, in the same
		// order.
		questions.Clear();
		foreach (PostingCaseRelatedQuestion question in this)
		{
			RelatedQuestionViewModel item = new();
			question.WriteDataInto(item);
			questions.Add(item);
		}
	}
}
