/*
 * A match-all count next to counts per filter key; Filters starts empty.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Data.Common.Lookup
{
	public class ContentCounting
	{
		public int MatchAllCount { get; set; }

		public IDictionary<string, int> Filters { get; } = new Dictionary<string, int>();
	}
}
