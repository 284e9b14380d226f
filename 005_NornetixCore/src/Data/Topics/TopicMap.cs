using System.Collections.Generic;
using Nornetix.Core.DataContracts.Topics;

namespace Nornetix.Core.Data.Topics
{
	/// <summary>
	/// The server's map of topics: by specialty, then section and chapter.
	/// </summary>
	public class TopicMap
	{
		public IList<Category> Categories { get; set; }
	}
}
