/*
 * A skill step that adds pearls, pitfalls, a progress value and a tagged flag to the IStep fields.
 */
using System.Collections.Generic;

using Nornetix.Core.BusinessLogic.SkillMaster.Skills;

namespace Nornetix.Core.BusinessLogic.SkillMaster
{
	public class Step : IStep
	{
		public int Index { get; set; } 
		public string Description { get; set; }
		public IList<Bullet> Bullets { get; set; }
	    public List<string> Pearls { get; set; }
	    public List<string> Pitfalls { get; set; }
	    public int SmProgress { get; set; }
	    public bool Tagged { get; set; }
	}
}
