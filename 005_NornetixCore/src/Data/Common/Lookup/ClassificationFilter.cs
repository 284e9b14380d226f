/*
 * Combines a topic filter and a focus filter; both start null and must be set.
 */
namespace Nornetix.Core.Data.Common.Lookup
{
	public class ClassificationFilter
	{
		public TopicFilter Topic { get; set; } = null!;
		public FocusFilter Focus { get; set; }= null!;
	}
}
