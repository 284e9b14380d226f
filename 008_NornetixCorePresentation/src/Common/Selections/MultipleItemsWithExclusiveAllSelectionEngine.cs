/*
 * Applies selection changes to a caller-owned HashSet in which one designated all value excludes
 * every other value. Select and Deselect edit the set in place and report whether it changed.
 * CanSelect and CanDeselect consult the inherited ShouldIgnoreItem filter.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Common.Selections
{
    public class MultipleItemsWithExclusiveAllSelectionEngine<T> : SelectionEngine<T>
    {
        private readonly T _allOption;
        private readonly EqualityComparer<T> _comparer;

        public MultipleItemsWithExclusiveAllSelectionEngine(T allOption, EqualityComparer<T>? comparer = null)
        {
            _allOption = allOption;
            _comparer = comparer ?? EqualityComparer<T>.Default;
        }

        /// <summary>
        /// Containment is checked with the set's own comparer, while the all test uses the
        /// constructor's comparer. Selecting all from {A, B} leaves {all}; selecting C from {all}
        /// leaves {C}.
        /// </summary>
        public override bool Select(HashSet<T> selected, T item)
        {
            if (selected.Contains(item))
            {
                return false;
            }

            if (_comparer.Equals(item, _allOption))
            {
                selected.Clear();
                selected.Add(item);
                return true;
            }

            selected.Remove(_allOption);
            selected.Add(item);
            return true;
        }

        public override bool Deselect(HashSet<T> selected, T item)
        {
            if (!selected.Contains(item))
            {
                return false;
            }

            return selected.Remove(item);
        }

        public override bool CanSelect(HashSet<T> selected, T item)
        {
            return ShouldIgnoreItem?.Invoke(item) != true;
        }

        public override bool CanDeselect(HashSet<T> selected, T item)
        {
            return ShouldIgnoreItem?.Invoke(item) != true;
        }
    }
}
