using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

using GalaSoft.MvvmLight.Command;

namespace Nornetix.Core.Presentation.Common.Selections
{
	/// <summary>Represents a generic selection logic.</summary>
	/// <typeparam name="T">a type of the selectable item.</typeparam>
	public class Selection<T> : ObservableObject, ISelectionInfo
	{
		#region Fields

		/// <summary>
		/// The set uses the comparer given to the constructor, so selection membership, IsSelected
		/// and duplicate rejection all follow that comparer's notion of equality.
		/// </summary>
		private readonly HashSet<T> _selected;
		private bool _collapsed;
		private T[] _items;

		#endregion

		/// <summary>Inits selection.</summary>
		public Selection() :
			this(new EmptySelectionEngine<T>())
		{ }
		/// <inheritdoc/>
		public Selection(ISelectionEngine<T> engine) :
			this(engine, EqualityComparer<T>.Default)
		{ }
		/// <summary>Inits selection.</summary>
		/// <param name="engine">a selection engine.</param>
		/// <param name="comparer">a comparer to determine differency of items.</param>
		public Selection(ISelectionEngine<T> engine, IEqualityComparer<T> comparer)
		{
			// The parameterless constructor passes an EmptySelectionEngine, so Select and Deselect
			// change nothing until SetEngine supplies real rules.
			Engine = engine;
			_selected = new HashSet<T>(comparer);

			Toggle = new RelayCommand(() =>
			{
				Collapsed = !Collapsed;
			});
			SetCollapsed = new RelayCommand<bool>(value =>
			{
				Collapsed = value;
			});
		}

		/// <summary>Preview string of selected items.</summary>
		public string Preview
		{
			get
			{
				// Intersect keeps the order of Items, not selection order, and drops selected
				// values absent from Items: Items [A, B, C] with {C, A} selected previews "A, C".
				// Null Items yields an empty string.
				var selected = Items?.Intersect(Engine.FilterForPreview(_selected), _selected.Comparer);
				if (selected is null) return string.Empty;
				// Items whose preview is null or empty are skipped, so no stray separators appear.
				return string.Join(", ", selected
					.Select(x => ItemPreview?.Invoke(x))
					.Where(x => !string.IsNullOrEmpty(x)));
			}
		}

		/// <summary>Items of the section.</summary>
		public T[] Items
		{
			get => _items;
			internal set
			{
				this.SetAndRaiseIfChanged(ref _items, value);
			}
		}

		/// <summary>Section name.</summary>
		public string Name { get; internal set; }

		/// <summary>Section hint.</summary>
		public string Hint { get; internal set; }

		/// <summary>Selected items of the section.</summary>
		public T[] SelectedItems => _selected.ToArray();

		/// <summary>Returns first selected item.</summary>
		public T SelectedItem
		{
			// Returns the first entry of the hash set's enumeration, unrelated to Items order;
			// default(T) when nothing is selected.
			get => SelectedItems.FirstOrDefault();
			set
			{
				// Goes through the engine rules, so assigning may leave the selection unchanged.
				Select(value);
			}
		}

		/// <summary>Whether the selection is collapsed.</summary>
		public bool Collapsed
		{
			get => _collapsed;
			internal set
			{
				// Notifies only on a real change, so repeated Toggle or SetCollapsed calls with
				// the same value stay silent.
				if (_collapsed != value)
				{
					_collapsed = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>Command to toggle a state of collapsion.</summary>
		public ICommand Toggle { get; internal set; }

		/// <summary>Command to change a state of collapsion directly.</summary>
		public ICommand SetCollapsed { get; internal set; }

		/// <summary>Extracts preview from specified item.</summary>
		internal Func<T, string> ItemPreview { get; set; }

		/// <summary>Selection engine.</summary>
		internal ISelectionEngine<T> Engine { get; private set; }

		/// <summary>Changes selection engine.</summary>
		/// <param name="engine">a new engine to use.</param>
		internal void SetEngine(ISelectionEngine<T> engine)
		{
			Engine = engine;
		}

		/// <summary>Raised when internal state was changed.</summary>
		public event EventHandler Changed;

		/// <summary>Deselects or desires to deselect specified item within the section.</summary>
		/// <param name="item">a desired item to select.</param>
		public void Deselect(T item)
		{
			// Both the permission check and the engine's own result must be true; an engine
			// returning false suppresses notification.
			if (Engine.CanDeselect(_selected, item)
				&& Engine.Deselect(_selected, item))
			{
				OnChange();
			}
		}

		/// <summary>Selects or desires to select specified item within the section.</summary>
		/// <param name="item">a desired item to select.</param>
		public void Select(T item)
		{
			if (Engine.CanSelect(_selected, item)
				&& Engine.Select(_selected, item))
			{
				OnChange();
			}
		}
		/// <summary>Sets an item selection state to opposite.</summary>
		/// <param name="item">a desired item to change state of.</param>
		public void ToggleItem(T item)
		{
			if (IsSelected(item))
			{
				Deselect(item);
			}
			else
			{
				Select(item);
			}
		}
		/// <summary>Selects specified items.</summary>
		/// <param name="items">a specific collection of items.</param>
		public void SetSelection(IEnumerable<T> items)
		{
			// Clearing first means items the engine refuses end up unselected. CanSelect sees the
			// set as built so far, so earlier items can cause later ones to be refused.
			_selected.Clear();
			foreach (var item in items)
			{
				if (Engine.CanSelect(_selected, item))
				{
					Engine.Select(_selected, item);
				}
			}
			// Notifies even when the resulting selection equals the previous one.
			OnChange();
		}

		/// <summary>Whether specified item is selected.</summary>
		/// <param name="item">an item to check selection of.</param>
		/// <returns>whether the item is selected.</returns>
		public bool IsSelected(T item) => _selected.Contains(item);
		/// <summary>Whether specified item is selected.</summary>
		/// <param name="index">index of an item to check selection of.</param>
		/// <returns>whether the item is selected.</returns>
		public bool IsSelected(int index)
		{
			// Index is into Items; null Items or an out-of-range index throws.
			var item = Items[index];
			return IsSelected(item);
		}
		/// <summary>Whether all specified items are selected.</summary>
		/// <param name="items">items to check selections of.</param>
		/// <returns>whether all items are selected.</returns>
		public bool IsSelected(IEnumerable<T> items) => items.All(item => _selected.Contains(item));

		/// <summary>Whether specified item can be selected.</summary>
		/// <param name="item">an item to check selection resolution of.</param>
		/// <returns>whether the item can be selected.</returns>
		public bool CanSelect(T item) => Engine.CanSelect(_selected, item);
		/// <summary>Whether specified item can be selected.</summary>
		/// <param name="index">an index of item to check its selection resolution of.</param>
		/// <returns>whether the item can be selected.</returns>
		public bool CanSelect(int index)
		{
			var item = Items[index];
			return Engine.CanSelect(_selected, item);
		}
		/// <summary>Whether specified item can be deselected.</summary>
		/// <param name="item">an item to check deselection resolution of.</param>
		/// <returns>whether the item can be deselected.</returns>
		public bool CanDeselect(T item) => Engine.CanDeselect(_selected, item);
		/// <summary>Whether specified item can be deselected.</summary>
		/// <param name="index">an index of item to check its deselection resolution of.</param>
		/// <returns>whether the item can be deselected.</returns>
		public bool CanDeselect(int index)
		{
			var item = Items[index];
			return Engine.CanDeselect(_selected, item);
		}

		/// <summary>Notifies an observers the state has been changed.</summary>
		protected void OnChange()
		{
			// Changed fires before the property notifications, so its handlers run before bound
			// views refresh.
			Changed?.Invoke(this, EventArgs.Empty);

			OnPropertyChanged(nameof(SelectedItems));
			OnPropertyChanged(nameof(SelectedItem));
			OnPropertyChanged(nameof(Preview));
		}
	}
}
