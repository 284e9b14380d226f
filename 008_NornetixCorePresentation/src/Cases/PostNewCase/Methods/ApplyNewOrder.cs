/*
 * Moves items within an indexed list so their order follows From. At each position where the
 * target does not relate to the source item, it finds the related target elsewhere and moves it
 * into place. It reports that item to Removed before the move and to Added after the move, and
 * sets Changed.
 */
using System.Reactive.Subjects;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Methods
{
    public class ApplyNewOrder<TSource, TTarget> : IMethod
    {
        public IEnumerable<TSource> From { get; set; }

        public ISimpleIndexedList<TTarget> To { get; set; }

        public Func<TSource, TTarget, bool> RelatesTo { get; set; }

        public ISubject<TTarget> Removed { get; set; }
        public ISubject<TTarget> Added { get; set; }

        public bool Changed { get; set; }

        public void Invoke()
        {
            foreach (var (current, i) in From.Indexed())
            {
                // To must hold at least as many items as From, because ElementAt is read at every
                // source position.
                var target = To.ElementAt(i);

                if (!RelatesTo(current, target))
                {
                    var itemMarkedAnInorder = To.IndexOfOrDefault(x => RelatesTo(current, x)).GetValueOrDefault();
                    
                    Removed?.OnNext(To.ElementAt(itemMarkedAnInorder));
                    
                    // Example: From [a,b,c] and To [b,a,c]. At 0, b does not relate to a. a is
                    // found at 1 and moved to 0, giving [a,b,c], and positions 1 and 2 then match.
                    To.Move(itemMarkedAnInorder, i);
                    
                    Added?.OnNext(To.ElementAt(i));
                    
                    Changed = true;
                }
            }
        }
    }
}
