/*
 * Applies selection changes to a caller-owned HashSet in which the all value stands for every
 * entry of Options and is kept in step with them. Selecting all adds every non-ignored option, and
 * selecting the last missing option adds all back. Deselecting any option drops all, and
 * FilterForPreview collapses a full selection to the all value alone.
 */
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.Presentation.Common.Selections
{
    public class MultipleItemsWithInclusiveAllSelectionEngine<T> : SelectionEngine<T>
    {
        private readonly T _allOption;
        private readonly T[] _allOptionAsArray;
        private readonly EqualityComparer<T> _comparer;

        public MultipleItemsWithInclusiveAllSelectionEngine(T allOption, EqualityComparer<T>? comparer = null)
        {
            _allOption = allOption;
            _allOptionAsArray = new[] { _allOption };
            _comparer = comparer ?? EqualityComparer<T>.Default;
        }

        /// <summary>
        /// Left null, it acts as an empty list through GetOptions.
        /// </summary>
        internal T[] Options { get; set; }

        public override bool Select(HashSet<T> selected, T item)
        {
            if (selected.Contains(item))
            {
                return false;
            }

            if (_comparer.Equals(item, _allOption))
            {
                selected.Add(item);

                foreach (var option in GetOptions().Where(x => !IgnoreItem(x)))
                {
                    selected.Add(option);
                }

                return true;
            }

            selected.Remove(_allOption);
            selected.Add(item);

            // True when no non-ignored option other than all is missing from the set. With Options
            // {all, A, B} and {A} selected, selecting B gives {A, B}; nothing is missing, so all
            // is added. With no Options, nothing is ever missing, so all is added after any
            // selection.
            bool allSelected = !GetOptions()
                .Where(x => !IgnoreItem(x) && !_comparer.Equals(_allOption, x))
                .Except(selected, _comparer)
                .Any();

            if (allSelected)
            {
                selected.Add(_allOption);
            }

            return true;
        }

        public override bool Deselect(HashSet<T> selected, T item)
        {
            if (!selected.Contains(item))
            {
                return false;
            }

            // Removing all clears the whole set, because all implies that every option is chosen.
            if (EqualityComparer<T>.Default.Equals(item, _allOption))
            {
                selected.Clear();
                return true;
            }

            selected.Remove(_allOption);
            selected.Remove(item);

            return true;
        }

        public override IEnumerable<T> FilterForPreview(HashSet<T> selected)
        {
            if (!selected.Contains(_allOption))
            {
                return selected.Except(_allOptionAsArray);
            }

            return _allOptionAsArray;
        }

        private IEnumerable<T> GetOptions()
        {
            return Options ?? Enumerable.Empty<T>();
        }
    }
}
