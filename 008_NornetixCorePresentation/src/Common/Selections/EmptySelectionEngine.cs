using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Common.Selections
{
	/// <summary>Declares a selection rules which do nothing.</summary>
	/// <remarks>Only engine to behave as null object, negates all inner actions.</remarks>
	/// <typeparam name="T">a type of the contentent to select.</typeparam>
	public class EmptySelectionEngine<T> : SelectionEngine<T>
	{
		/// <inheritdoc/>
		public override bool Select(HashSet<T> selected, T item) => false;
		/// <inheritdoc/>
		public override bool Deselect(HashSet<T> selected, T item) => false;
	}
}
