/*
 * Parses and prints content ids written as an ItemType name, a '-', then the item id.
 */
using System;
using Newtonsoft.Json;

namespace Nornetix.Core.Data.Common
{
	public class ContentId
	{
		public virtual string ItemId { get; set; }

		public virtual ItemType ItemType { get; set; }

		public static bool TryParse(string? s, out ContentId? result)
		{
			result = null;

			// Null or empty input returns false with a null result.
			if (!string.IsNullOrEmpty(s))
			{
				var typeSeparatorIndex = s.IndexOf('-');
				// An index below 1 rejects text with no '-' (-1) or text that starts with it (0).
				if (typeSeparatorIndex < 1)
				{
					return false;
				}

				// The prefix is matched ignoring case; Enum.TryParse also accepts a number here.
				if (!Enum.TryParse(s.Substring(0, typeSeparatorIndex), true, out ItemType itemType))
				{
					return false;
				}

				// Takes all text after the first '-', so later dashes stay in the id, and the id
				// may be empty.
				var itemId = s.Substring(typeSeparatorIndex + 1);

				result = new ContentId {ItemId = itemId, ItemType = itemType};
				return true;
			}

			return false;
		}

		public override string ToString()
		{
			// Lowercases the id as well as the type, so parsing the output may not give back the
			// id's original case.
			return $"{ItemType}-{ItemId}".ToLowerInvariant();
		}
	}
}
