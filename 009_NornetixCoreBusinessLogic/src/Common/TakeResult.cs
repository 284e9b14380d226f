/*
 * Factory and conversion helpers for paged TakeResult values. They build an empty page, a page
 * stamped with a request's Skip and Take, a projection of items to another type that keeps the
 * paging fields, and a whole list wrapped as one page.
 */
using Nornetix.Core.Data;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.BusinessLogic.Common
{
    public static class TakeResult
    {
        /// <summary>
        /// Only Items is set, to an empty list, so Total, Skip, Take and NextHint keep their
        /// defaults.
        /// </summary>
        public static TakeResult<T> Empty<T>()
        {
            return new TakeResult<T>()
            {
                Items = new List<T>()
            };
        }

        /// <summary>
        /// NextHint is left unset, and Total stays null unless the caller supplies it.
        /// </summary>
        public static TakeResult<T> For<T>(List<T> items, TakeOptions options, int? total = null)
        {
            return new TakeResult<T>()
            {
                Total = total,
                Skip = options.Skip,
                Take = options.Take,
                Items = items,
            };
        }

        /// <summary>
        /// Null Items stays null instead of throwing, and the projection runs eagerly through
        /// ToList.
        /// </summary>
        public static TakeResult<TItemDestination> ConvertTakeResult<TItemSource, TItemDestination>(this TakeResult<TItemSource> contract, System.Func<TItemSource, TItemDestination> item)
        {
            return new TakeResult<TItemDestination>()
            {
                Total = contract.Total,
                Skip = contract.Skip,
                Take = contract.Take,
                NextHint = contract.NextHint,
                Items = contract.Items?.Select(item).ToList()
            };
        }

        /// <summary>
        /// Treats the list as one complete page; for example, 5 items give Total 5, Skip 0, Take 5
        /// and an empty NextHint.
        /// </summary>
        public static TakeResult<T> ToTakeResult<T>(this List<T> items)
        {
            return new TakeResult<T>()
            {
                Total = items.Count,
                Skip = 0,
                Take = items.Count,
                NextHint = string.Empty,
                Items = items
            };
        }
    }
}
