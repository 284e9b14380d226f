/*
 * Map tree of specialities, sections, chapters and topics.
 */
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.SkillMaster
{
	public class TechniqueGuideMap
	{
		public List<MapSpecialityNode> SubSpecialities { get; set; }

		public MapTopicLink Find(string id)
		{
			// Returns the first topic in list order whose Id equals id by case-sensitive
			// comparison, or null.
			return SubSpecialities.SelectMany(s => s.Sections)
				.SelectMany(s => s.Chapters)
				.SelectMany(c => c.Topics)
				.FirstOrDefault(t => t.Id == id);
		}
	}
}
