namespace Nornetix.Core.Data.Topics
{
	/// <summary>
	/// A topic in a listing, with the number of its questions.
	/// </summary>
	public class TopicListItem
	{
		public string Id { get; set; }

		public string Title { get; set; }

		public int QuestionsCount { get; set; }
	}
}
