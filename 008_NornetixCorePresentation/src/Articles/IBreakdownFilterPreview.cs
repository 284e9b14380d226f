/*
 * Lets a view show a one-line summary of a BreakdownFilter's selection. Bind forwards TargetOnly
 * changes to SetTarget, draws the summary at once and again on every selection change, and returns
 * a disposable that detaches both subscriptions. Show picks a single summary: clear for an empty
 * grid, everything when the corner cell is set, a whole level, a whole type, or else the first
 * selected segment.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;

namespace Nornetix.Core.Presentation.Articles
{
    public interface IBreakdownFilterPreview
    {
        void Clear();
        void SetTarget(bool isTarget);
        void SetAll();
        void SetSegment(Level complexity, EvidenceType importance, bool multiple);

        IDisposable Bind(BreakdownFilter filter)
        {
            var observation = new CompositeDisposable();
            observation.Add(filter.ObserveProperty(f => f.TargetOnly, true).Subscribe(target => SetTarget(target)));
            Show(this, filter);
            filter.BreakdownSelection.Changed += BreakdownSelectionOnChanged;
            return Disposable.Create(() =>
            {
                observation.Clear();
                filter.BreakdownSelection.Changed -= BreakdownSelectionOnChanged;
            });

            void BreakdownSelectionOnChanged(object sender, EventArgs args)
            {
                Show(this, filter);
            }
        }

        static void Show(IBreakdownFilterPreview view, BreakdownFilter filter)
        {
            var rows = filter.BreakdownSelection.Rows;
            var columns = filter.BreakdownSelection.Columns;
            if (rows == 0 || columns == 0)
            {
                view.Clear();
                return;
            }

            if (filter.BreakdownSelection[rows - 1, columns - 1])
            {
                view.SetAll();
                return;
            }

            Level complexity = null;
            EvidenceType importance = null;
            // Only two segments are taken, enough to tell one from several; the first one's level
            // and type feed the checks below.
            var segments = filter.GetSimpleSelectedSegments().Take(2).ToArray();
            if (segments.Length > 0)
            {
                var (level, type) = segments[0];
                complexity = filter.Breakdown.Levels.FirstOrDefault(l => l.Id == level);
                importance = filter.Breakdown.Types.FirstOrDefault(l => l.Id == type);
            }

            // A full level row wins over a full type column; multiple then means cells beyond that
            // row or column are also selected.
            if (complexity != null && complexity.Id != Level.All)
            {
                if (filter.AllSegmentsForComplexitySelected(complexity.Id))
                {
                    var multiple = filter.HasAnySelectedExceptOfComplexity(complexity.Id);
                    view.SetSegment(complexity, null, multiple);
                    return;
                }
            }

            if (importance != null && importance.Id != EvidenceType.All)
            {
                if (filter.AllSegmentsForImportanceSelected(importance.Id))
                {
                    var multiple = filter.HasAnySelectedExceptOfImportance(importance.Id);
                    view.SetSegment(null, importance, multiple);
                    return;
                }
            }

            // Otherwise the first segment is shown, whose importance may be the All type, flagged
            // as multiple when a second one exists.
            var isMultipleSegments = segments.Length > 1;
            view.SetSegment(complexity, importance, isMultipleSegments);
        }
    }
}
