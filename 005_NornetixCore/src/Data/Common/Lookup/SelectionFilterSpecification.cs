/*
 * Describes how a filter's options are chosen: its selection type, optional "all" choice, options
 * and default values.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Data.Common.Lookup
{
	public class SelectionFilterSpecification
	{

		public SelectionType Type { get; set; }

		public SelectionAllOptionSpecification All { get; set; }

		public IList<ContentFilterOption> Options { get; set; } = null!;

		/// <summary>
		/// Holds strings, not ContentFilterOption objects.
		/// </summary>
		public IList<string> Defaults { get; set; } = null!;
	}
}
