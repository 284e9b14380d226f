/*
 * The filters offered for lookup; null until assigned, despite the non-null type.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Data.Common.Lookup
{
	public class ContentLookupOptions
	{
		public IList<ContentFilter> Filters { get; set; } = null!;
	}
}
