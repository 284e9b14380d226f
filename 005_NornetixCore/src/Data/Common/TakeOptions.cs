/*
 * A paging request: how many to skip and take, an optional hint and an optional count flag.
 */
namespace Nornetix.Core.Data.Common
{
	public class TakeOptions
	{
		/// <summary>
		/// Builds a new instance on each call, so changing one does not affect later calls.
		/// </summary>
		public static TakeOptions All => new TakeOptions
		{
			Skip = 0,
			Take = int.MaxValue
		};

		public int Skip { get; set; }

		public int Take { get; set; }

		public string? Hint { get; set; }

		public bool? Count { get; set; }
	}
}
