/*
 * Maps string keys to collections of ints, one map for importance and one for complexity.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Data.Common
{
	public class ContentFilter
	{
		/// <summary>
		/// Neither map has a setter, so both start empty and are filled in place.
		/// </summary>
		public IDictionary<string, ICollection<int>> ContentImportance { get; } =
			new Dictionary<string, ICollection<int>>();

		public IDictionary<string, ICollection<int>> ContentComplexity { get; } =
			new Dictionary<string, ICollection<int>>();
	}
}
