/*
 * Writes each From item into the To item at the same position. Existing targets are changed
 * through UpdateItem, and missing ones are created through NewItem and added. Set, when given,
 * sees every target written. Targets beyond From's length are left untouched.
 */
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Methods
{
    public class WriteDataBasedOnOrder<TSource, TTarget> : IMethod
    {
        public IEnumerable<TSource> From { get; set; }

        public ISimpleList<TTarget> To { get; set; }
        
        public Func<TSource, int, TTarget> NewItem { get; set; }

        public Action<TSource, TTarget> UpdateItem { get; set; }

        public Action<TTarget> Set { get; set; }

        public void Invoke()
        {
            foreach (var (source, i) in From.Indexed())
            {
                var target = To.ElementAtOrDefault(i);
                
                if (target == null)
                {
                    // NewItem receives a one-based position, so the third source item is created
                    // with 3.
                    var newItem = NewItem(source, i + 1);
                    Set?.Invoke(newItem);
                    To.Add(newItem);
                    
                    continue;
                }
                
                UpdateItem(source, target);
                
                Set?.Invoke(target);
            }
        }
    }
}
