/*
 * Declares two contracts. The first is a selection engine; each of its methods takes the current
 * HashSet of selected items, so the set stays with the caller, and four of them also take a
 * candidate item. The second is a bindable selection summary with preview text, name, hint, a
 * collapsed flag and a toggle command.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace Nornetix.Core.Presentation.Common.Selections
{
    public interface ISelectionEngine<T>
    {
        bool Select(HashSet<T> selected, T item);
        bool Deselect(HashSet<T> selected, T item);
        bool CanSelect(HashSet<T> selected, T item);
        bool CanDeselect(HashSet<T> selected, T item);
        IEnumerable<T> FilterForPreview(HashSet<T> selected);
    }

    public interface ISelectionInfo: INotifyPropertyChanged
    {
        string Preview { get; }
        string Name { get; }
        string Hint { get; }
        bool Collapsed { get; }
        ICommand Toggle { get; }
    }
}
