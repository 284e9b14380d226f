/*
 * Points at a content item by id and type, with an optional parent given by its own id and type.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.Comments
{
	public record ContentLink
	{
		public string? Id { get; set; }

		public ItemType Type { get; set; }

		public string? ParentId { get; set; }

		public ItemType? ParentType { get; set; }
	}
}
