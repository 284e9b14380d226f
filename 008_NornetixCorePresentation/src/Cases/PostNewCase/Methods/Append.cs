/*
 * Inserts a new target, built by New, wherever the target at the same position does not relate to
 * the source item, walking From and To in step.
 */
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Methods
{
    public class Append<TSource, TTarget> : IMethod
    {
        public IEnumerable<TSource> From { get; set; }
        
        public IEditableCollection<TTarget> To { get; set; }

        public Func<TSource, TTarget> New { get; set; }
        
        public Func<TSource, TTarget, bool> RelatesTo { get; set; }
        
        public void Invoke()
        {
            // insertedItemIndex rises by one on every pass, in both branches, so it always equals
            // sourceItemIndex.
            var insertedItemIndex = 0;
            for (var sourceItemIndex = 0; sourceItemIndex < From.Count(); sourceItemIndex++)
            {
                var source = From.ElementAt(sourceItemIndex);
                
                // Example with equality as the relation: From [a,b,c] and To [a,c]. At 0, a
                // matches. At 1, b does not match c, so b is inserted at 1, giving [a,b,c]. At 2,
                // c matches. When To runs out, the rest of From is appended.
                if (EnumerableExtensions.IsOutOfRange(insertedItemIndex, To) || RelatesTo(source, To.ElementAt(sourceItemIndex)) == false)
                {
                    To.Insert(insertedItemIndex, New(source));
                    insertedItemIndex++;
                }
                else
                {
                    insertedItemIndex++;
                    continue;
                }
            }
        }
    }
}
