/*
 * One page of results with its skip and take, an optional total and a hint for the next page;
 * enumerating it walks Items.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Nornetix.Core.Data.Common
{
	/// <summary>
	/// Makes Newtonsoft write this as an object with its properties rather than as an array,
	/// despite IEnumerable.
	/// </summary>
	[JsonObject]
	public class TakeResult<T>:IEnumerable<T>
	{
		public int? Total { get; set; }

		public int Skip { get; set; }

		public int Take { get; set; }

		public string? NextHint { get; set; }

		public IList<T> Items { get; set; }

		public IEnumerator<T> GetEnumerator()
		{
			// Throws if Items was never set, since it has no initial value.
			return Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
