/*
 * Converts links and integer ids into ContentId values, and turns a ContentId back into an object
 * array of typed id parts whose shape depends on ItemType. The ToContentId overloads build
 * ContentId from an ObjectLink, an int, a nullable int or a ContentLink. AsComplexId reverses this
 * by parsing ItemId with one of three private parsers. Each parser returns null instead of
 * throwing when the text is malformed.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Comments;
using System;

namespace Nornetix.Core.BusinessLogic.Common
{
    public static class ContentIdExtensions
    {
        public static ContentId ToContentId(this ObjectLink link, ItemType type)
        {
            return new ContentId
            {
                ItemType = type,
                ItemId = link.Id
            };
        }

        /// <summary>
        /// The number is stored as text, e.g. 42 becomes ItemId "42", which AsComplexId parses back
        /// to 42 for integer-keyed types.
        /// </summary>
        public static ContentId ToContentId(this int id, ItemType type)
        {
            return new ContentId
            {
                ItemType = type,
                ItemId = id.ToString()
            };
        }

        /// <summary>
        /// The ?. operator makes a null id produce a null ContentId rather than throwing.
        /// </summary>
        public static ContentId ToContentId(this int? id, ItemType type)
        {
            return id?.ToContentId(type);
        }

        /// <summary>
        /// A null link yields null, so callers can chain this on optional links.
        /// </summary>
        public static ContentId ToContentId(this ContentLink link)
        {
            if (link == null)
            {
                return null;
            }

            return new ContentId
            {
                ItemId = link.Id,
                ItemType = link.Type
            };
        }

        /// <summary>
        /// A null id or an empty ItemId returns null before the type switch, so the parsers never
        /// see empty text.
        /// </summary>
        public static object[] AsComplexId(this ContentId id)
        {
            if (id == null || string.IsNullOrEmpty(id.ItemId))
            {
                return null;
            }

            switch (id.ItemType)
            {
                case ItemType.Topic:
                case ItemType.Question:
                case ItemType.QuizArticle:
                case ItemType.ClinicalQuestion:
                case ItemType.PeerReview:
                case ItemType.Podcast:
                case ItemType.Case:
                case ItemType.InterestingArticle:
                case ItemType.ClinicalPearl:
                case ItemType.Video:
                case ItemType.ForumTopic:
                case ItemType.Card:
                    // These types expect a single integer id: "42" gives {42}, while "abc" gives
                    // null.
                    return ParseIntOrDefault(id.ItemId);
                case ItemType.Event:
                    // A Guid is tried first and an integer second, so "15" gives {15} and any text
                    // that is neither gives null.
                    return ParseGuidOrIntOrDefault(id.ItemId);
                case ItemType.SkillStep:
                    // Skill steps carry three ids packed into one string, in the form
                    // SetSkillStepTag writes.
                    return ParseSkillStepOrDefault(id.ItemId);
                default:
                    // Any other type passes the raw ItemId through unparsed as a one-element
                    // array.
                    return new object[] { id.ItemId };
            }
        }

        private static object[] ParseIntOrDefault(string value)
        {
            return int.TryParse(value, out int val) ? new object[] { val } : null;
        }

        private static object[] ParseGuidOrIntOrDefault(string value)
        {
            if (Guid.TryParse(value, out Guid guid))
            {
                return new object[] { guid };
            }

            return int.TryParse(value, out int id) ? new object[] { id } : null;
        }

        private static object[] ParseSkillStepOrDefault(string value)
        {
            // "12|3|0" splits into three parts and gives {12, 3, 0}; two or four parts, or any
            // non-integer part, gives null.
            var values = value.Split('|');
            if (values.Length != 3)
            {
                return null;
            }

            return int.TryParse(values[0], out int topicIdInt)
                && int.TryParse(values[1], out int skillIdInt)
                && int.TryParse(values[2], out int stepIndexInt)
                ? new object[] { topicIdInt, skillIdInt, stepIndexInt }
                : null;
        }
    }
}
