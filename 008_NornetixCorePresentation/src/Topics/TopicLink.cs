/*
 * Pairs a speciality link with a topic link; only code in the same assembly can set them.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Topics
{
	public class TopicLink
	{
		public ObjectLink Speciality { get; internal set; }
		public ObjectLink Topic { get; internal set; }
	}
}
