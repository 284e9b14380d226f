/*
 * Lists level/type segments to break content down by, plus a TargetOnly flag.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Data.Common
{
	public class ContentBreakdownFilter
	{
		public List<ContentSegment> Segments { get; set; }

		public bool TargetOnly { get; set; }
	}
}
