using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Methods
{
    /// <summary>
    /// Removes from Source every item that no Pattern item relates to, keeping the order of the
    /// rest.
    /// </summary>
    public class WhiteListRemove<TSource, TTarget> : IMethod
    {
        public IEnumerable<TSource> Pattern { get; set; }
        
        public IEditableCollection<TTarget> Source { get; set; }
        
        public Func<TSource, TTarget, bool> RelatesTo { get; set; }
        
        public void Invoke()
        {
            // Copying to an array first lets the loop remove from Source without enumerating the
            // collection it changes.
            var elements = Source.ToArray();

            foreach (var target in elements)
            {
                // Pattern is scanned again for each target, so cost grows with the product of both
                // lengths.
                var isTargetInPattern = Pattern.Any(x => RelatesTo(x, target));
                if (!isTargetInPattern)
                {
                    Source.Remove(target);
                }
            }
        }
    }
}
