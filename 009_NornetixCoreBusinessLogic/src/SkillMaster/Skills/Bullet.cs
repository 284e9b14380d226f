/*
 * A text bullet with a level, holding nested child bullets.
 */
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Skills
{
	public class Bullet
	{
		public int Level { get; set; }
		public string Text { get; set; }
		public List<Bullet> Bullets { get; set; }
	}
}
