/*
 * Gives a set of views in a ConstraintLayout a shared width after measuring. It finds the widest
 * referenced widget, then widens the others. The constructors assign ids and register them, and
 * UpdatePostMeasure reads them back through MIds and MCount.
 */
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using Nornetix.UI.Droid.Helpers;
using DevicePoint = Nornetix.UI.Droid.Helpers.DevicePoint;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters
{
    // https://stackoverflow.com/questions/46477562/constraintlayout-reverse-chain-equal-width-wrap-content
    public class ViewsShouldHaveGreatestWidth : ConstraintHelper
    {
        /// <summary>
        /// Extra pixels added only to widgets whose width differs from the greatest.
        /// </summary>
        private readonly DevicePoint margin;

        public override void UpdatePostMeasure(ConstraintLayout container)
        {
            // Stays 0 when no views are referenced.
            var greatestWidth = 0;

            for (var i = 0; i < this.MCount; i++)
            {
                var id = this.MIds[i];
                var view = container.GetViewById(id);
                var widget = container.GetViewWidget(view);

                if (widget.Width > greatestWidth)
                {
                    greatestWidth = widget.Width;
                }
            }

            for (var i = 0; i < this.MCount; i++)
            {
                var id = this.MIds[i];
                var view = container.GetViewById(id);
                var widget = container.GetViewWidget(view);

                // With widths 80, 120 and 100 and a 10 px margin, the greatest is 120, so the
                // first and third become 130 and the second stays 120.
                if (widget.Width != greatestWidth)
                {
                    widget.Width = greatestWidth + this.margin.Px;

                    // Resized text views have their gravity cleared.
                    if (view is TextView textView && textView.Gravity != GravityFlags.NoGravity)
                    {
                        // https://stackoverflow.com/a/21484686
                        textView.Gravity = textView.Gravity = GravityFlags.NoGravity;
                    }
                }
            }
        }

        /// <summary>
        /// The margin defaults to zero dp.
        /// </summary>
        public ViewsShouldHaveGreatestWidth(Context context, params View[] views) : this(context, DevicePointExtensions.Dp(0), views) { }
        public ViewsShouldHaveGreatestWidth(Context context, DevicePoint margin, params View[] views) : base(context)
        {
            this.margin = margin;

            foreach (var v in views)
            {
                // Ids must exist before the next step, which builds the referenced set from each
                // view's Id.
                v.EnsureIdAssigned();
            }

            SetReferencedIds(views.Select(x => x.Id).ToArray());
        }
    }
}
