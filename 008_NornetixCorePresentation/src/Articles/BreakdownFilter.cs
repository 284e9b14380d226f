/*
 * Keeps a content breakdown together with a selection grid that has one row per level plus a final
 * all-levels row and one column per type, and tracks whether that grid still shows only the
 * breakdown's target segments. Set installs the data, sizes the grid and reselects the targets,
 * and the read methods translate grid indexes back into level and type ids. The grid's
 * multiple-segments strategy asks the nested provider which rows are regular, so the provider must
 * receive the breakdown before the grid is updated. Commit and Revert keep one snapshot of the
 * grid and the target-only flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Presentation.Mastery;

namespace Nornetix.Core.Presentation.Articles
{
    public class BreakdownFilter : ObservableObject
    {
        ContentBreakdown breakdown;

        public BreakdownFilter(IProgressColors colors)
        {
            Colors = colors;
            BreakdownSelection = new(0, 0);
            regularityProvider = new();
            BreakdownSelection.Strategy = new BreakdownSelection.MultipleSegmentsSelectionStrategy(regularityProvider);
            // Any change raised while the filter is not rebuilding the grid itself means the grid
            // no longer shows just the targets, so TargetOnly drops; SelectTargetSegments sets
            // updatingFilter around its batch so its own Changed event leaves the flag true.
            BreakdownSelection.Changed += (sender, args) =>
            {
                if (!updatingFilter)
                {
                    TargetOnly = false;
                }
            };
        }

        public ContentBreakdown Breakdown
        {
            get => breakdown;
            set => SetAndRaiseIfChanged(ref breakdown, value);
        }
        public BreakdownSelection BreakdownSelection { get; set; }

        readonly RegularityProvider regularityProvider;
        /// <summary>
        /// True when every target segment is regular; computed in Set and read by
        /// SelectTargetSegments, which selects nothing when it is false.
        /// </summary>
        bool regular;

        bool targetOnly;
        public bool TargetOnly
        {
            get => targetOnly;
            private set => SetAndRaiseIfChanged(ref targetOnly, value);
        }

        public IProgressColors Colors { get; }

        public void Set(ContentBreakdown data)
        {
            regular = GetTargetSegments(data).All(segment =>
                IsRegular(data.Items[segment.row, segment.column]));
            // Must come before the grid update below, because EndUpdates makes the strategy query
            // row regularity through this provider, which throws until it has a breakdown.
            regularityProvider.SetBreakdown(data);
            Breakdown = data;
            // The extra row holds the all-levels cells; SetSize discards the previous selection
            // without raising Changed.
            BreakdownSelection.SetSize(Breakdown.Levels.Count + 1, Breakdown.Types.Count);

            // Reset first, otherwise SelectTargetSegments would return early if the previous data
            // was still in target-only mode.
            TargetOnly = false;
            SelectTargetSegments();
        }

        bool updatingFilter;

        /// <summary>
        /// Rebuilds the grid as one batch, so the strategy recomputes the aggregate cells once and
        /// Changed fires once. When the targets are not regular the grid stays cleared, but
        /// TargetOnly still becomes true.
        /// </summary>
        public void SelectTargetSegments()
        {
            if (TargetOnly)
            {
                return;
            }

            updatingFilter = true;
            TargetOnly = true;
            BreakdownSelection.BeginUpdates();
            BreakdownSelection.Clear();
            if (regular)
            {
                foreach (var (row, column) in GetTargetSegments(breakdown))
                {
                    BreakdownSelection[row, column] = true;
                }
            }

            BreakdownSelection.EndUpdates();
            updatingFilter = false;
        }

        /// <summary>
        /// Each pair is written straight into the grid as a row and column index, with no id
        /// lookup; the batch ends with Changed outside updatingFilter, so TargetOnly becomes false.
        /// </summary>
        public void SetSelectedSegments(IEnumerable<(int complexityId, int importanceId)> segments)
        {
            BreakdownSelection.BeginUpdates();
            BreakdownSelection.Clear();
            foreach ((int complexityId, int importanceId) in segments)
            {
                BreakdownSelection[complexityId, importanceId] = true;
            }

            BreakdownSelection.EndUpdates();
        }

        /// <summary>
        /// Writes one cell outside a batch, so the strategy's single-cell rule runs and Changed
        /// fires at once, but only if the cell was not already set; with the multiple-segments
        /// strategy and the All type in the last column this is the corner cell, which selects
        /// every cell.
        /// </summary>
        public void SelectAllContent()
        {
            var allRowIndex = breakdown.Levels.Count;
            var allColumnIndex = breakdown.Types.FindIndex(t => t.Id == EvidenceType.All);
            BreakdownSelection[allRowIndex, allColumnIndex] = true;
        }

        int GetColumnIndexByTypeId(int typeId)
        {
            return Breakdown.Types.FindIndex(t => t.Id == typeId);
        }

        int GetRowIndexByLevelId(int levelId)
        {
            if (levelId == Level.All)
            {
                return Breakdown.Levels.Count;
            }

            return Breakdown.Levels.FindIndex(l => l.Id == levelId);
        }

        /// <summary>
        /// A target list containing Level.All stands for every level, and ids missing from Levels
        /// are dropped, so the all-levels row is never included. The query is deferred and re-runs
        /// on each enumeration.
        /// </summary>
        public static IEnumerable<int> GetTargetRows(ContentBreakdown data)
        {
            var targetLevelIndexes = (data.TargetLevels.Contains(Level.All)
                    ? data.Levels.Select(l => l.Id).ToList()
                    : data.TargetLevels)
                .Select(id => data.Levels.FindIndex(l => l.Id == id))
                .Where(index => index >= 0);
            return targetLevelIndexes;
        }

        public static IEnumerable<int> GetTargetColumns(ContentBreakdown data)
        {
            var columnIndexes = (data.TargetTypes.Contains(EvidenceType.All)
                    ? data.Types.Where(t => t.Id != EvidenceType.All).Select(t => t.Id).ToList()
                    : data.TargetTypes)
                .Select(id => data.Types.FindIndex(t => t.Id == id))
                .Where(index => index >= 0);
            return columnIndexes;
        }

        /// <summary>
        /// The extra last row maps back to Level.All and each column to its type's id, in row-major
        /// order.
        /// </summary>
        public IEnumerable<(int complexityId, int importanceId)> GetSelectedSegments()
        {
            foreach (var (row, column) in BreakdownSelection.GetSelectedSegments())
            {
                var levelId = row < breakdown.Levels.Count
                    ? breakdown.Levels[row].Id
                    : Level.All;
                var typeId = breakdown.Types[column].Id;
                yield return (levelId, typeId);
            }
        }

        public IEnumerable<(int complexityId, int importanceId)> GetSimpleSelectedSegments()
        {
            return GetSelectedSegments().Where(s => s.complexityId != Level.All);
        }

        public bool AllSegmentsForComplexitySelected(int level)
        {
            var rowIndex = GetRowIndexByLevelId(level);
            return BreakdownSelection.IsRowSelected(rowIndex);
        }

        public bool AllSegmentsForImportanceSelected(int type)
        {
            var columnIndex = GetColumnIndexByTypeId(type);
            return BreakdownSelection.IsColumnSelected(columnIndex);
        }

        /// <summary>
        /// Compares the selected cells outside the all-levels row with Columns, the size of one
        /// full row: with 4 columns and one full row selected there are 4 such cells, so a fifth
        /// makes this true.
        /// </summary>
        public bool HasAnySelectedExceptOfComplexity(int level)
        {
            return GetSimpleSelectedSegments().Count() > BreakdownSelection.Columns;
        }

        /// <summary>
        /// Rows - 1 is the number of level rows, i.e. one full type column without its all-levels
        /// cell: with 3 levels the threshold is 3, so a fourth selected cell gives true.
        /// </summary>
        public bool HasAnySelectedExceptOfImportance(int type)
        {
            return GetSimpleSelectedSegments().Count() > BreakdownSelection.Rows - 1;
        }

        static IEnumerable<(int row, int column)> GetTargetSegments(ContentBreakdown data)
        {
            var rows = GetTargetRows(data);
            var columns = GetTargetColumns(data);
            foreach (var row in rows)
            {
                foreach (var column in columns)
                {
                    yield return (row, column);
                }
            }
        }

        /// <summary>
        /// A null entry gives null == null and so counts as regular.
        /// </summary>
        static bool IsRegular(ContentBreakdown.Entry entry)
        {
            return entry?.Count == entry?.TargetCount;
        }

        public bool IsSegmentSelected(int levelId, int typeId)
        {
            var rowIndex = GetRowIndexByLevelId(levelId);
            var columnIndex = GetColumnIndexByTypeId(typeId);
            return rowIndex >= 0 && columnIndex >= 0 && BreakdownSelection[rowIndex, columnIndex];
        }

        BreakdownState committedState;

        public void Commit()
        {
            // The snapshot array is sized at the first commit and again whenever the grid size
            // changes; otherwise later commits copy into that same array.
            if (committedState == null
                || committedState.Selection.GetLength(0) != BreakdownSelection.Rows
                || committedState.Selection.GetLength(1) != BreakdownSelection.Columns)
            {
                committedState = new BreakdownState()
                {
                    Selection = new bool[BreakdownSelection.Rows, BreakdownSelection.Columns],
                };
            }

            committedState.TargetOnly = TargetOnly;
            for (var row = 0; row < committedState.Selection.GetLength(0); row++)
            {
                for (var column = 0; column < committedState.Selection.GetLength(1); column++)
                {
                    committedState.Selection[row, column] = BreakdownSelection[row, column];
                }
            }
        }

        /// <summary>
        /// A committed target-only state is rebuilt from the current targets rather than copied,
        /// and SelectTargetSegments skips this if TargetOnly is still true. Otherwise only the
        /// overlap of snapshot and grid is copied, since Set may have resized the grid, and
        /// EndUpdates raises Changed outside updatingFilter, so TargetOnly ends false.
        /// </summary>
        public void Revert()
        {
            if (committedState == null)
            {
                return;
            }

            if (committedState.TargetOnly)
            {
                SelectTargetSegments();
                return;
            }

            BreakdownSelection.BeginUpdates();

            for (var row = 0; row < Math.Min(committedState.Selection.GetLength(0), BreakdownSelection.Rows); row++)
            {
                for (var column = 0; column < Math.Min(committedState.Selection.GetLength(1), BreakdownSelection.Columns); column++)
                {
                    BreakdownSelection[row, column] = committedState.Selection[row, column];
                }
            }

            BreakdownSelection.EndUpdates();
        }

        /// <summary>
        /// Answers the strategy's regularity questions from the breakdown's item counts, caching
        /// each row's answer until SetBreakdown supplies new data.
        /// </summary>
        class RegularityProvider : BreakdownSelection.MultipleSegmentsSelectionStrategy.IRegularityProvider
        {
            ContentBreakdown breakdown;
            Dictionary<int, bool> rowsRegularity = new();

            public void SetBreakdown(ContentBreakdown breakdown)
            {
                this.breakdown = breakdown;
                rowsRegularity.Clear();
            }

            public ContentBreakdown Breakdown =>
                breakdown ?? throw new InvalidOperationException();

            public bool IsRegularColumn(int column)
            {
                return true;
            }

            public bool IsRegularRow(int row)
            {
                if (!rowsRegularity.ContainsKey(row))
                {
                    rowsRegularity[row] = CalculateRowRegularity(row);
                }

                return rowsRegularity[row];
            }

            /// <summary>
            /// A row is regular when the counts of all but the last column add up to the last
            /// column's count, with null entries counting 0: counts 2 and 3 against a last count of
            /// 5 give true, against 6 give false.
            /// </summary>
            bool CalculateRowRegularity(int row)
            {
                var sum = 0;
                var columnEnd = Breakdown.Items.GetLength(1);
                for (var column = 0; column < columnEnd - 1; column++)
                {
                    sum += Breakdown.Items[row, column]?.Count ?? 0;
                }

                return sum == (Breakdown.Items[row, columnEnd - 1]?.Count ?? 0);
            }
        }

        class BreakdownState
        {
            public bool[,] Selection { get; set; }

            public bool TargetOnly { get; set; }
        }
    }
}
