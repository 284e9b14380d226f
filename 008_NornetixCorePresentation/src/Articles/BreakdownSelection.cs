/*
 * Holds a rectangular grid of selected cells and notifies listeners when it changes, leaving the
 * rules that tie cells together to a pluggable strategy. A write through the indexer that changes
 * a cell runs the strategy's per-cell rule and raises Changed at once; writes made between
 * BeginUpdates and the matching EndUpdates only set cells, and the outermost EndUpdates lets the
 * strategy recompute the grid and raises Changed once. In the multiple-segments strategy the last
 * column holds one aggregate cell per row, the last row one per column, and the bottom-right cell
 * stands for the whole grid.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Nornetix.Core.Presentation.Articles
{
    public class BreakdownSelection
    {
        /// <summary>
        /// Private, yet serialized by Json.NET through JsonProperty.
        /// </summary>
        [JsonProperty]
        bool[,] Selection { get; set; }

        public BreakdownSelection(int rows, int columns)
        {
            Selection = new bool[rows, columns];
        }

        public int Rows => Selection.GetLength(0);

        public int Columns => Selection.GetLength(1);

        /// <summary>
        /// Writing the value a cell already holds does nothing, not even an event. Inside a batch
        /// the cell is only stored; outside one the strategy may change other cells before Changed
        /// is raised.
        /// </summary>
        public bool this[int row, int column]
        {
            get => Selection[row, column];
            set
            {
                if (Selection[row, column] != value)
                {
                    Selection[row, column] = value;
                    if (updating == 0)
                    {
                        OnItemSelected(row, column, value);
                        RaiseChange();
                    }
                }
            }
        }

        public IEnumerable<(int row, int column)> GetSelectedSegments()
        {
            for (var i = 0; i < Rows; i++)
            {
                for (var j = 0; j < Columns; j++)
                {
                    if (Selection[i, j])
                    {
                        yield return (i, j);
                    }
                }
            }
        }

        /// <summary>
        /// Requires the whole row, its last column included; an empty grid gives false.
        /// </summary>
        public bool IsRowSelected(int row)
        {
            if (Rows == 0 || Columns == 0)
            {
                return false;
            }

            for (var column = 0; column < Columns; column++)
            {
                if (!Selection[row, column])
                {
                    return false;
                }
            }

            return true;
        }

        public bool IsColumnSelected(int column)
        {
            if (Rows == 0 || Columns == 0)
            {
                return false;
            }

            for (var row = 0; row < Rows; row++)
            {
                if (!Selection[row, column])
                {
                    return false;
                }
            }

            return true;
        }

        internal ISelectionStrategy Strategy { get; set; }

        int updating;

        /// <summary>
        /// Calls nest, and only the outermost EndUpdates takes effect.
        /// </summary>
        internal void BeginUpdates()
        {
            updating++;
        }

        /// <summary>
        /// Each call must pair with a BeginUpdates; when the count returns to zero the strategy
        /// rebuilds the aggregate cells from the batch's writes and Changed fires once.
        /// </summary>
        internal void EndUpdates()
        {
            updating--;
            if (updating == 0)
            {
                Strategy?.UpdateSelection(Selection);
                RaiseChange();
            }
        }

        /// <summary>
        /// Sets every cell false without calling the strategy or raising Changed; BreakdownFilter
        /// calls it inside a batch.
        /// </summary>
        internal void Clear()
        {
            for (var i = 0; i < Rows; i++)
            {
                for (var j = 0; j < Columns; j++)
                {
                    Selection[i, j] = false;
                }
            }
        }

        public event EventHandler Changed;

        /// <summary>
        /// Replaces the grid with an all-false one of the new size and raises nothing.
        /// </summary>
        internal void SetSize(int rows, int columns)
        {
            Selection = new bool[rows, columns];
        }

        void RaiseChange()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        void OnItemSelected(int row, int column, bool selected)
        {
            Strategy?.OnItemSelected(Selection, row, column, selected);
        }

        /// <summary>
        /// Clears every cell and then sets the touched one, so the grid ends with exactly that cell
        /// selected whatever value was written; nothing is recomputed after a batch.
        /// </summary>
        internal class SingleSegmentSelectionStrategy : ISelectionStrategy
        {
            public void OnItemSelected(bool[,] selection, int row, int column, bool selected)
            {
                var rows = selection.GetLength(0);
                var columns = selection.GetLength(1);

                for (var i = 0; i < rows; i++)
                {
                    for (var j = 0; j < columns; j++)
                    {
                        selection[i, j] = false;
                    }
                }

                selection[row, column] = true;
            }

            public void UpdateSelection(bool[,] selection)
            {
            }
        }

        /// <summary>
        /// For a regular row or column the aggregate cell is kept equal to whether all its inner
        /// cells are selected; for an irregular one it is set on its own, and selecting an inner
        /// cell clears it.
        /// </summary>
        internal class MultipleSegmentsSelectionStrategy : ISelectionStrategy
        {
            readonly IRegularityProvider regularity;

            public MultipleSegmentsSelectionStrategy(IRegularityProvider regularity)
            {
                this.regularity = regularity;
            }

            public void OnItemSelected(bool[,] selection, int row, int column, bool selected)
            {
                var rows = selection.GetLength(0);
                var columns = selection.GetLength(1);

                // Inner cell: selecting it in an irregular row or column clears that line's
                // aggregate cell.
                if (row < rows - 1 && column < columns - 1)
                {
                    if (!IsRegularRow(row))
                    {
                        if (selected)
                        {
                            selection[row, columns - 1] = false;
                        }
                    }

                    if (!IsRegularColumn(column))
                    {
                        if (selected)
                        {
                            selection[rows - 1, column] = false;
                        }
                    }
                }

                // Writing an aggregate cell sets every inner cell of its row or column to the
                // written value, and the corner does so for every cell.
                if (column == columns - 1 && row < rows - 1)
                {
                    SelectSimpleCellsInRow(selection, row, selected);
                }

                if (row == rows - 1 && column < columns - 1)
                {
                    SelectSimpleCellsInColumn(selection, column, selected);
                }

                if (row == rows - 1 && column == columns - 1)
                {
                    SelectAll(selection, selected);
                }

                UpdateSelection(selection);
            }

            /// <summary>
            /// Counts the selected inner cells per row and column, then sets each regular line's
            /// aggregate cell to whether all its inner cells are selected; irregular aggregates
            /// keep their value but are still counted. The corner follows every other cell: with 3
            /// rows and 3 columns, 4 inner cells plus 2 row and 2 column aggregates make 8, which
            /// equals 3 * 3 - 1.
            /// </summary>
            public void UpdateSelection(bool[,] selection)
            {
                var rows = selection.GetLength(0);
                var columns = selection.GetLength(1);

                var sum = 0;
                Span<int> rowsCounts = stackalloc int[rows];
                Span<int> columnCounts = stackalloc int[columns];

                for (var row = 0; row < rows - 1; row++)
                {
                    for (var column = 0; column < columns - 1; column++)
                    {
                        var itemIsSelected = selection[row, column] ? 1 : 0;
                        rowsCounts[row] += itemIsSelected;
                        columnCounts[column] += itemIsSelected;
                        sum += itemIsSelected;
                    }
                }

                for (var row = 0; row < rows - 1; row++)
                {
                    if (IsRegularRow(row))
                    {
                        selection[row, columns - 1] = rowsCounts[row] >= columns - 1;
                    }

                    sum += selection[row, columns - 1] ? 1 : 0;
                }

                for (var column = 0; column < columns - 1; column++)
                {
                    if (IsRegularColumn(column))
                    {
                        selection[rows - 1, column] = columnCounts[column] >= rows - 1;
                    }

                    sum += selection[rows - 1, column] ? 1 : 0;
                }

                selection[rows - 1, columns - 1] = sum >= rows * columns - 1;
            }

            static void SelectAll(bool[,] selection, bool selected)
            {
                var rows = selection.GetLength(0);
                var columns = selection.GetLength(1);

                for (var row = 0; row < rows; row++)
                {
                    for (var column = 0; column < columns; column++)
                    {
                        selection[row, column] = selected;
                    }
                }
            }

            static void SelectSimpleCellsInColumn(bool[,] selection, int column, bool selected)
            {
                var rows = selection.GetLength(0);
                for (var row = 0; row < rows - 1; row++)
                {
                    selection[row, column] = selected;
                }
            }

            static void SelectSimpleCellsInRow(bool[,] selection, int row, bool selected)
            {
                var columns = selection.GetLength(1);
                for (var column = 0; column < columns - 1; column++)
                {
                    selection[row, column] = selected;
                }
            }

            bool IsRegularRow(int row)
            {
                return regularity.IsRegularRow(row);
            }

            bool IsRegularColumn(int column)
            {
                return regularity.IsRegularColumn(column);
            }

            /// <summary>
            /// Tells the strategy which rows and columns have aggregate cells that must follow
            /// their inner cells.
            /// </summary>
            public interface IRegularityProvider
            {
                bool IsRegularRow(int row);
                bool IsRegularColumn(int column);
            }
        }

        /// <summary>
        /// OnItemSelected runs after a single cell write outside a batch and UpdateSelection after
        /// a batch; both change the array in place.
        /// </summary>
        internal interface ISelectionStrategy
        {
            void OnItemSelected(bool[,] selection, int row, int column, bool selected);
            void UpdateSelection(bool[,] selection);
        }
    }
}
