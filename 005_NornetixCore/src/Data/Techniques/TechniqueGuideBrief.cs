using System.Collections.Generic;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.Techniques
{
	/// <summary>
	/// A technique guide as linked from a study plan day or an event session.
	/// </summary>
	public class TechniqueGuideBrief
	{
		public string Id { get; set; }

		public string Title { get; set; }

		public ObjectLink Specialty { get; set; }

		public IList<UserBrief> Authors { get; set; }

		public ObjectLink AsObjectLink() => new ObjectLink(Id, Title);
	}
}
