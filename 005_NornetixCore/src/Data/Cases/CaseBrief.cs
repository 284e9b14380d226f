/*
 * Holds a summary of one case for lists: its texts, counts, an optional vote flag and links to
 * speciality and topic. GetLink reduces it to an id/code pair.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.Cases
{
	public class CaseBrief
	{
		/// <summary>
		/// A shared instance with every property left at its default, so Id and Code are null.
		/// </summary>
		public static readonly CaseBrief Undefined = new CaseBrief();

		public string Id { get; set; }

		public string Code { get; set; }

		public string[] Images { get; set; }

		public string Question { get; set; }

		public string Hpi { get; set; }

		public string? Diagnosis { get; set; }

		public string Age { get; set; }

		public string Sex { get; set; }

		public int ResponsesCount { get; set; }

		public int CommentsCount { get; set; }

		public bool? Voted { get; set; }

		public ObjectLink Speciality { get; set; }

		public ObjectLink Topic { get; set; }

		public string? Category { get; set; }

		/// <summary>
		/// Code is used as the link title.
		/// </summary>
		public ObjectLink GetLink() => new ObjectLink(Id, Code);

		public override string ToString() => $"CaseBrief: {Id}";
	}
}
