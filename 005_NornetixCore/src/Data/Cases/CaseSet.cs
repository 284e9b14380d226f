/*
 * Pairs two addresses for a set of cases, one for listing and one for breakdown.
 */
using System;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.Cases
{
	public class CaseSet
	{
		public Uri ListingUrl { get; set; }

		public Uri BreakdownUrl { get; set; }
	}
}
