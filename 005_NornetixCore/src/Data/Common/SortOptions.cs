/*
 * A sort key string and a direction.
 */
using Newtonsoft.Json;

namespace Nornetix.Core.Data.Common
{
	public class SortOptions
	{
		public string By { get; set; }
		public SortDirection Direction { get; set; }
	}
}
