/*
 * Settable shape of one step: its Index, its description text and its list of Bullet entries.
 */
using Nornetix.Core.BusinessLogic.SkillMaster.Skills;
using System;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.SkillMaster
{
	public interface IStep
	{
		int Index { get; set; }
		string Description { get; set; }
		IList<Bullet> Bullets { get; set; }
	}
}
