/*
 * Converts a paged result of contracts into a paged result of models: the paging fields are
 * copied, each item is mapped with the given function, and null Items stay null.
 */
using System.Linq;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.DataContracts.Converters
{
	public static class TakeResultConverter
	{
		public static TakeResult<TItem> AsTakeResult<TItemContract, TItem>(
			this TakeResult<TItemContract> contract,
			Func<TItemContract, TItem> item)
		{
			var result = new TakeResult<TItem>
			{
				Total = contract.Total,
				Skip = contract.Skip,
				Take = contract.Take,
				NextHint = contract.NextHint,
				Items = contract.Items?.Select(item).ToList()
			};

			return result;
		}
	}
}
