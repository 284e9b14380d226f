/*
 * Keeps a count and a time per item for each string key, along with a DaysCount value.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Data.Common
{
	public class ContentStats
	{
		/// <summary>
		/// Has no setter, so it starts empty and is filled in place.
		/// </summary>
		public IDictionary<string, Record> Items { get; } = new Dictionary<string, Record>();
		public int DaysCount { get; set; }

		public class Record
		{
			public int Count { get; set; }
			public TimeSpan TimePerItem { get; set; }
		}
	}
}
