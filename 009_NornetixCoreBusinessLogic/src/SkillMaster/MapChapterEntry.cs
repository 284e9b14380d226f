/*
 * A named chapter of the technique guide map listing its topic links.
 */
using System.Collections.Generic;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.SkillMaster
{
	public class MapChapterEntry
	{
		public string Name { get; set; }
		public List<MapTopicLink> Topics { get; set; }
	}
}
