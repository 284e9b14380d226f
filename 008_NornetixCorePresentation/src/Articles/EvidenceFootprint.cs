/*
 * Keeps a bubble chart for a source link and a segment filter, fetched through the charts API by
 * the Load operation. Changing Source or the filter resets the chart to the empty one and runs
 * Load again. Load reads whatever source and segments are current when it runs, and does nothing
 * while the source is null or the footprint is not accessible; turning Accessible off clears the
 * chart and shows a prompt message.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Articles
{
    public class EvidenceFootprint : ObservableObject
    {
        BubbleChart chart;
        readonly BubbleChart empty;
        ResourceLink source;
        List<ContentSegment> segments;
        string message;

        public EvidenceFootprint(IApiService api, BubbleChart emptyChart = null)
        {
            empty = emptyChart;
            chart = empty ?? new BubbleChart();
            Load = new AsyncOperation(async ct =>
            {
                if (source == null || !accessible)
                {
                    return;
                }

                var data = await api.Charts.GetBubbleChart(source.Href.ToString(), segments, ct);
                Chart = data;
            });
        }

        internal ResourceLink Source
        {
            get => source;
            set
            {
                // An equal link leaves the chart as it is and starts no load.
                if (!Equals(source, value))
                {
                    source = value;
                    ClearAndReload();
                }
            }
        }

        /// <summary>
        /// Reuses one list and reloads even when the new filter holds the same segments.
        /// </summary>
        internal void SetSegmentsFilter(IEnumerable<ContentSegment> filter)
        {
            if (segments == null)
            {
                segments = new();
            }

            segments.Clear();
            segments.AddRange(filter);
            ClearAndReload();
        }

        bool accessible;

        internal bool Accessible
        {
            get => accessible;
            set
            {
                // The message is refreshed on every set, but the chart is only cleared or reloaded
                // when the value actually changes.
                Message = value ? null : "Please contribute to our learning community by voting carefully";
                if (accessible != value)
                {
                    accessible = value;
                    if (!accessible)
                    {
                        Clear();
                    }
                    else
                    {
                        Load.ReExecute(false);
                    }
                }
            }
        }

        public IAsyncOperation Load { get; }

        public BubbleChart Chart
        {
            get => chart;
            private set => SetAndRaiseIfChanged(ref chart, value);
        }

        public string Message
        {
            get => message;
            private set => SetAndRaiseIfChanged(ref message, value);
        }

        /// <summary>
        /// The empty chart passed to the constructor is the reset value; without one a new blank
        /// chart is made each time.
        /// </summary>
        void Clear()
        {
            Chart = empty ?? new BubbleChart();
        }

        void ClearAndReload()
        {
            Clear();
            Load.ReExecute(false);
        }
    }
}
