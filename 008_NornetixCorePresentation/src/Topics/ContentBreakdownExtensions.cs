/*
 * Turns a grid of selected breakdown cells into a flat list of content segments on a filter.
 * FillFrom copies the target-only flag and empties the segment list, and CopySelectionTo fills it
 * again only when the model is not target-only, walking rows then columns.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Articles;

namespace Nornetix.Core.Presentation.Topics
{
    public static class ContentBreakdownExtensions
    {
        public static void FillFrom(this ContentBreakdownFilter filter, BreakdownFilter model)
        {
            filter.TargetOnly = model.TargetOnly;

            filter.Segments = filter.Segments ?? new List<ContentSegment>();
            filter.Segments.Clear();

            if (!model.TargetOnly)
            {
                model.CopySelectionTo(filter.Segments);
            }
        }


        public static void CopySelectionTo(this BreakdownFilter model, IList<ContentSegment> segments)
        {
            segments.Clear();

            for (var r = 0; r < model.BreakdownSelection.Rows; r++)
            {
                for (var c = 0; c < model.BreakdownSelection.Columns; c++)
                {
                    if (model.BreakdownSelection[r, c])
                    {
                        // A row index past the known levels gives a null Level. For example, with
                        // 3 selection rows and 2 levels, cells in row 2 become segments with a
                        // type but no level.
                        segments.Add(new ContentSegment
                        {
                            Level = r < model.Breakdown!.Levels.Count ? model.Breakdown!.Levels[r].Id : null,
                            Type = model.Breakdown!.Types[c].Id
                        });
                    }
                }
            }
        }
    }
}
