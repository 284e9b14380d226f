using System;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Articles;

namespace Nornetix.UI.Droid.Features.Breakdown
{
	/// <summary>
	/// The content breakdown as a grid to filter by: a "Target" button, a header row of content
	/// types, and a row of segments per level plus the "All levels" row. Each segment shows its
	/// count and progress and is selected as the filter's selection says; a tap toggles it. The
	/// Binding ties the view to a filter until it is detached.
	/// </summary>
	public class BreakdownFilterView : LinearLayout
	{
		private readonly Button targetButton;
		private readonly LinearLayout grid;
		private BreakdownFilter filter;
		private SegmentView[,] segments = new SegmentView[0, 0];

		public BreakdownFilterView(Context context)
			: base(context)
		{
			Orientation = Orientation.Vertical;

			targetButton = new Button(context) { Text = "Target" };
			targetButton.Click += (sender, args) => filter?.SelectTargetSegments();
			AddView(targetButton, new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent));

			grid = new LinearLayout(context) { Orientation = Orientation.Vertical };
			AddView(grid, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
		}

		private void SetFilter(BreakdownFilter value)
		{
			filter = value;
			Rebuild();
		}

		/// <summary>
		/// One row per level and the "All levels" row, one column per type, as the selection is
		/// sized.
		/// </summary>
		private void Rebuild()
		{
			grid.RemoveAllViews();
			segments = new SegmentView[0, 0];
			var breakdown = filter?.Breakdown;
			if (breakdown == null)
			{
				UpdateSelection();
				return;
			}

			var rows = breakdown.Levels.Count + 1;
			var columns = breakdown.Types.Count;
			segments = new SegmentView[rows, columns];

			var header = NewRow();
			header.AddView(NewLabel(string.Empty), CellParameters());
			foreach (var type in breakdown.Types)
			{
				header.AddView(NewLabel(type.Letter ?? type.Name), CellParameters());
			}

			grid.AddView(header);

			for (var row = 0; row < rows; row++)
			{
				var line = NewRow();
				line.AddView(NewLabel(row < breakdown.Levels.Count ? breakdown.Levels[row].Name : "All"), CellParameters());
				for (var column = 0; column < columns; column++)
				{
					var entry = row < breakdown.Items?.GetLength(0) && column < breakdown.Items.GetLength(1)
						? breakdown.Items[row, column]
						: null;
					var segment = new SegmentView(Context);
					segment.CountLabel.Text = (entry?.Count ?? (row == breakdown.Levels.Count ? breakdown.GetTotalByTypeIndex(column) : 0)).ToString();
					segment.ProgressLabel.Text = entry != null ? $"{entry.Progress}%" : string.Empty;
					var (r, c) = (row, column);
					segment.Click += (sender, args) => Toggle(r, c);
					segments[row, column] = segment;
					line.AddView(segment, CellParameters());
				}

				grid.AddView(line);
			}

			UpdateSelection();
		}

		private void Toggle(int row, int column)
		{
			var selection = filter?.BreakdownSelection;
			if (selection == null || row >= selection.Rows || column >= selection.Columns)
			{
				return;
			}

			selection[row, column] = !selection[row, column];
		}

		private void UpdateSelection()
		{
			targetButton.Selected = filter?.TargetOnly ?? false;
			var selection = filter?.BreakdownSelection;
			for (var row = 0; row < segments.GetLength(0); row++)
			{
				for (var column = 0; column < segments.GetLength(1); column++)
				{
					segments[row, column].Selected = selection != null
						&& row < selection.Rows
						&& column < selection.Columns
						&& selection[row, column];
				}
			}
		}

		private LinearLayout NewRow() => new LinearLayout(Context) { Orientation = Orientation.Horizontal };

		private TextView NewLabel(string text) => new TextView(Context) { Text = text, Gravity = GravityFlags.Center };

		private static LayoutParams CellParameters() => new LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1);

		/// <summary>
		/// Shows the filter in the view and follows its breakdown and selection until detached.
		/// </summary>
		public class Binding : IBinding
		{
			private readonly BreakdownFilterView view;
			private readonly BreakdownFilter filter;
			private BreakdownSelection selection;

			public Binding(BreakdownFilterView view, BreakdownFilter filter)
			{
				this.view = view;
				this.filter = filter;
				filter.PropertyChanged += Filter_PropertyChanged;
				Follow(filter.BreakdownSelection);
				view.SetFilter(filter);
			}

			private void Follow(BreakdownSelection value)
			{
				if (selection != null)
				{
					selection.Changed -= Selection_Changed;
				}

				selection = value;
				if (selection != null)
				{
					selection.Changed += Selection_Changed;
				}
			}

			private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				if (e.PropertyName == nameof(BreakdownFilter.Breakdown))
				{
					Follow(filter.BreakdownSelection);
					view.Rebuild();
				}
				else
				{
					view.UpdateSelection();
				}
			}

			private void Selection_Changed(object sender, EventArgs e) => view.UpdateSelection();

			public void Detach()
			{
				filter.PropertyChanged -= Filter_PropertyChanged;
				Follow(null);
			}
		}
	}
}
