/*
 * Link to a map topic, plus a flag marking it as an approach.
 */
using System.Diagnostics.CodeAnalysis;

using Nornetix.Core.Data.Common;
using Newtonsoft.Json;

namespace Nornetix.Core.BusinessLogic.SkillMaster
{
	public class MapTopicLink : ObjectLink
	{
		public bool IsApproach { get; set; }
	}
}
