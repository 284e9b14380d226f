using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Common.Selections
{
	/// <summary>Declares a selection rules for single selected item.</summary>
	/// <typeparam name="T">a type of the contentent to select.</typeparam>
	public class SingleItemSelectionEngine<T> : SelectionEngine<T>
	{
		/// <inheritdoc/>
		public override bool Select(HashSet<T> selected, T item)
		{
			// Reselecting the current item keeps the set as it is and returns false, so no change
			// notification is raised.
			if (selected.Contains(item))
			{
				selected.Clear();
				selected.Add(item);
				return false;
			}

			selected.Clear();
			selected.Add(item);
			return true;
		}
		/// <inheritdoc/>
		public override bool Deselect(HashSet<T> selected, T item) => false;
		/// <inheritdoc/>
		public override bool CanDeselect(HashSet<T> selected, T item)
		{
			// The sole selected item cannot be deselected, so once something is chosen the
			// selection never becomes empty.
			if (selected.Contains(item) && selected.Count == 1)
				return false;

			return true;
		}
	}
}
