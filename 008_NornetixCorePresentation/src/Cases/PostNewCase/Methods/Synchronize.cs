/*
 * Makes To mirror From in three passes: remove targets that relate to no source, reorder the rest
 * to follow From, then insert new items for sources still unmatched. Append compares position by
 * position, so it relies on the first two passes having aligned the existing items.
 */
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Methods
{
    public class Synchronize<TSource, TTarget> : IMethod
    {
        public IEnumerable<TSource> From { get; set; }

        public IEditableCollection<TTarget> To { get; set; }

        public Func<TSource, TTarget> New { get; set; }
        
        public Func<TSource, TTarget, bool> RelatesTo { get; set; }

        public void Invoke()
        {
            new WhiteListRemove<TSource, TTarget>
                {
                    Pattern = From,
                    Source = To,
                    RelatesTo = RelatesTo
                }
                .Invoke();

            new ReorderByPattern<TSource, TTarget>
                {
                    Pattern = From,
                    Source = To,
                    RelatesTo = RelatesTo
                }
                .Invoke();

            // Example: From [a,b,c] and To [c,x,a]. Removal gives [c,a], reordering gives [a,c],
            // and appending inserts b, giving [a,b,c].
            new Append<TSource, TTarget>
                {
                    From = From,
                    To = To,
                    New = New,
                    RelatesTo = RelatesTo
                }
                .Invoke();
        }
    }
}
