/*
 * A level with an id, a name and a short name; -1 and 0 are reserved as Undefined and All.
 */
namespace Nornetix.Core.Data.Common
{
	public class Level
	{
		public static readonly int Undefined = -1;
		public static readonly int All = 0;

		public int Id { get; set; }

		public string Name { get; set; }

		public string ShortName { get; set; }
	}
}
