/*
 * Holds one row of the question list, filled in by the listing view model through internal
 * setters, and turns itself into an ObjectLink for navigation.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Content;

namespace Nornetix.Core.Presentation.QBank
{
	public class QuestionListItem
	{
		public string Id { get; internal set; }
		public string Code { get; internal set; }
		public ObjectLink Specialty { get; internal set; }
		public ObjectLink Topic { get; internal set; }
		public Level Complexity { get; internal set; }
		public EvidenceType Importance { get; internal set; }
		public SelfProgressModel Progress { get; internal set; }
		public RemoteProperty<bool> IsTagged { get; internal set; }
		public string LastRepetitionDate { get; internal set; }
		public Data.Qbank.UserResponseSummary ResponseSummary { get; internal set;  }

		public ObjectLink GetObjectLink()
		{
			// The title has the form "QID 42: Anatomy"; with no Topic the null title adds nothing,
			// leaving "QID 42: ".
			return new ObjectLink
			{
				Id = Id,
				Title = "QID " + Id + ": " + Topic?.Title
			};
		}
	}
}
