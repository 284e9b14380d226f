/*
 * Makes a collection match a sequence of the same type by running Synchronize, relating items by
 * Equals.
 */
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Methods
{
    public static class SynchronizationActionsExtensions
    {
        public static void SynchronizeWith<T>(
            this IEditableCollection<T> self,
            IEnumerable<T> target)
        {
            new Synchronize<T, T>
                {
                    To = self,
                    From = target,
                    
                    New = x => x,
                    RelatesTo = (x, y) => x.Equals(y)
                }
                .Invoke();
        }
    }
}
