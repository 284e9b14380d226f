/*
 * Study plan progress overview built in code: an overall meter followed by one row per category,
 * each with a title, count and meter. Bind returns a SummaryBinding that binds the overall meter,
 * builds the rows and rebuilds them whenever the model's Items change. Detaching that binding
 * stops the listening and detaches every meter binding it created.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.SmartLearning;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
    /// <summary>
    /// Study plan progress overview: the overall meter, then one row (title, count and meter) per
    /// category the model lists.
    /// </summary>
    public class ProgressSummaryView : LinearLayout
    {
        private readonly MeterView overall;
        private readonly LinearLayout items;

        public ProgressSummaryView(Context context) : this(context, null)
        {
        }

        public ProgressSummaryView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
            // Only the overall meter gets the AsLearning styling; the row meters keep the default.
            overall = new MeterView(context).AsLearning();
            AddView(overall);
            items = new LinearLayout(context) { Orientation = Orientation.Vertical };
            AddView(items);
        }

        /// <summary>
        /// Follows the model until the returned binding is detached; the rows are rebuilt when
        /// the model's list of categories changes.
        /// </summary>
        public IBinding Bind(ProgressOverviewModel model) => new SummaryBinding(this, model);

        /// <summary>
        /// Owns every meter binding it creates; until Detach is called it stays subscribed to the
        /// model.
        /// </summary>
        private class SummaryBinding : IBinding
        {
            private readonly ProgressSummaryView view;
            private readonly ProgressOverviewModel model;
            private readonly IBinding overall;
            /// <summary>
            /// Holds one binding per row currently shown.
            /// </summary>
            private readonly List<IBinding> rows = new List<IBinding>();

            public SummaryBinding(ProgressSummaryView view, ProgressOverviewModel model)
            {
                this.view = view;
                this.model = model;
                overall = view.overall.Bind(model.Overall);
                model.PropertyChanged += ModelChanged;
                // Rows are built once here because PropertyChanged only reports later changes.
                BindItems();
            }

            private void ModelChanged(object sender, PropertyChangedEventArgs e)
            {
                // Only a change of Items rebuilds the rows; the overall meter follows its own
                // binding.
                if (e.PropertyName == nameof(ProgressOverviewModel.Items))
                    BindItems();
            }

            private void BindItems()
            {
                // Old row bindings are detached before their views are removed, so discarded
                // meters stop following their items.
                DetachRows();
                view.items.RemoveAllViews();
                foreach (var item in model.Items)
                {
                    var row = new LinearLayout(view.Context) { Orientation = Orientation.Horizontal };
                    // A category titled A with a count of 12 shows "A (12)", in the category's own
                    // colour.
                    var title = new TextView(view.Context) { Text = $"{item.Title} ({item.Count})" };
                    title.SetTextColor(item.Color.HexAsColor());
                    // Zero width with weight 1 gives the title all the width the meter leaves.
                    row.AddView(title, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1));
                    var meter = new MeterView(view.Context);
                    row.AddView(meter);
                    rows.Add(meter.Bind(item.Meter));
                    view.items.AddView(row);
                }
            }

            private void DetachRows()
            {
                foreach (var row in rows)
                    row.Detach();
                rows.Clear();
            }

            public void Detach()
            {
                // Unsubscribing first means no rebuild can start while the bindings are being
                // detached.
                model.PropertyChanged -= ModelChanged;
                overall.Detach();
                DetachRows();
            }
        }
    }
}
