/*
 * Reorders Source to follow Pattern. First it takes a snapshot of Pattern and removes from that
 * snapshot every pattern item with no related target. Then ApplyNewOrder orders Source by the
 * filtered snapshot.
 */
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Methods
{
    public class ReorderByPattern<TSource, TTarget> : IMethod
    {
        public IEnumerable<TSource> Pattern { get; set; }

        public IEditableCollection<TTarget> Source { get; set; }

        public Func<TSource, TTarget, bool> RelatesTo { get; set; }
        
        public void Invoke()
        {
            var patternSnapshot = new EditableCollection<TSource>(Pattern);

            // The roles are swapped on purpose. Items are removed from patternSnapshot, not from
            // Source, and the relation's arguments are flipped to fit. As a result ApplyNewOrder
            // only looks up sources that have a target.
            new WhiteListRemove<TTarget, TSource>
                {
                    Source = patternSnapshot,
                    
                    Pattern = Source,
                    RelatesTo = (t, s) => RelatesTo(s, t)
                }
                .Invoke();

            new ApplyNewOrder<TSource, TTarget>
                {
                    From = patternSnapshot,
                    To = Source,
                    
                    RelatesTo = RelatesTo
                }
                .Invoke();
        }
    }
}
