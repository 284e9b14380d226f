/*
 * Base for selection engines that edit a caller-owned HashSet in place. Subclasses supply Select
 * and Deselect, and items matched by ShouldIgnoreItem fail CanSelect and CanDeselect.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Common.Selections
{
    public abstract class SelectionEngine<T> : ISelectionEngine<T>
    {
        public abstract bool Select(HashSet<T> selected, T item);

        public abstract bool Deselect(HashSet<T> selected, T item);

        public Func<T, bool>? ShouldIgnoreItem { get; set; }

        public virtual bool CanSelect(HashSet<T> selected, T item)
        {
            return !IgnoreItem(item);
        }

        public virtual bool CanDeselect(HashSet<T> selected, T item)
        {
            return !IgnoreItem(item);
        }

        public virtual IEnumerable<T> FilterForPreview(HashSet<T> selected)
        {
            // Returns the same set instance, not a copy.
            return selected;
        }

        protected bool IgnoreItem(T item)
        {
            // A null filter ignores nothing.
            return ShouldIgnoreItem?.Invoke(item) ?? false;
        }
    }
}
