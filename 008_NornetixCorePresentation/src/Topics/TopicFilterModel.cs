/*
 * Holds pending topic filter choices that take effect only when the user applies them. Changes to
 * the bullet filter, the content table or ShowCards mark the model dirty. Apply commits all three
 * and raises Changed, while Revert restores the last committed state. The apply command can only
 * run while something is dirty.
 */
using Nornetix.Core.Presentation.Articles;
using GalaSoft.MvvmLight.Command;

namespace Nornetix.Core.Presentation.Topics
{
	public class TopicFilterModel : ObservableObject
	{
		private bool _dirty;

		private RelayCommand _applyFilter;
		private RelayCommand _revert;

		private bool showCards;
		private bool committedShowCards;

		public TopicFilterModel( BreakdownFilter bulletsFilter, ContentTableModel contentTable )
		{
			BulletsFilter = bulletsFilter;
			ContentTable = contentTable;

			// Its CanExecute follows _dirty, and MarkDirty raises CanExecuteChanged whenever that
			// flag changes.
			_applyFilter = new RelayCommand( ExecuteApplyFilter, CanExecuteApplyFilter, false);
			_revert = new RelayCommand( ExecuteRevert, false);

			BulletsFilter.BreakdownSelection.Changed += ( sender, args ) => MarkDirty( true );
			ContentTable.Changed += ( sender, args ) => MarkDirty( true );

			// Committing at construction makes the starting state the point that the first Revert
			// goes back to.
			BulletsFilter.Commit();
			ContentTable.Commit();
		}

		public bool ShowCards
		{
			get => showCards;
			set
			{
				if( showCards != value )
				{
					showCards = value;
					MarkDirty( true );
				}
			}
		}

		public BreakdownFilter BulletsFilter { get; private set; }
		public ContentTableModel ContentTable { get; private set; }

		public event EventHandler Changed;

		public System.Windows.Input.ICommand ApplyFilter => _applyFilter;
		public System.Windows.Input.ICommand Revert => _revert;

		private void ExecuteApplyFilter()
		{
			if( !_dirty ) return;

			BulletsFilter.Commit();
			ContentTable.Commit();
			committedShowCards = showCards;

			// The model is marked clean before Changed is raised, so handlers already see the
			// filter as applied.
			MarkDirty( false );
			Changed?.Invoke( this , EventArgs.Empty );
		}

		private bool CanExecuteApplyFilter() => _dirty;

		private void ExecuteRevert()
		{
			if( !_dirty ) return;

			BulletsFilter.Revert();
			ContentTable.Revert();
			// Going through the setter can mark the model dirty again, for example true going back
			// to false; the MarkDirty(false) below then clears it.
			ShowCards = committedShowCards;

			MarkDirty( false );
		}

		private void MarkDirty( bool dirty )
		{
			if( _dirty != dirty )
			{
				_dirty = dirty;
				// Raised only when the flag actually changes, not on every edit.
				_applyFilter.RaiseCanExecuteChanged();
			}
		}
	}
}
