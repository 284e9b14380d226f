// Stand-in of OxyPlot.Xamarin.Android for this project: PlotView, a view showing an OxyPlot
// PlotModel (the served OxyPlot.Core); setting the model attaches it to the view and updates it.
using Android.Content;
using Android.Runtime;
using Android.Util;
using OxyPlot;

namespace OxyPlot.Xamarin.Android
{
    public class PlotView : global::Android.Views.View, IPlotView
    {
        PlotModel model;

        public PlotView(Context context) : base(context)
        {
        }

        public PlotView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public PlotView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs)
        {
        }

        protected PlotView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public PlotModel Model
        {
            get => model;
            set
            {
                if (model == value)
                    return;
                ((IPlotModel)model)?.AttachPlotView(null);
                model = value;
                ((IPlotModel)model)?.AttachPlotView(this);
                InvalidatePlot(true);
            }
        }

        public IPlotController Controller { get; set; }

        Model IView.ActualModel => model;

        PlotModel IPlotView.ActualModel => model;

        IController IView.ActualController => Controller;

        OxyRect IView.ClientArea => new OxyRect(0, 0, Width, Height);

        /// <summary>
        /// Only updates the model, with no repaint of the view, whereas OxyPlot's PlotView also
        /// invalidates itself after the update.
        /// </summary>
        public void InvalidatePlot(bool updateData = true) => ((IPlotModel)model)?.Update(updateData);

        /// <summary>
        /// The tracker, zoom rectangle, clipboard and cursor members do nothing in this stub.
        /// </summary>
        public void HideTracker()
        {
        }

        public void HideZoomRectangle()
        {
        }

        public void SetClipboardText(string text)
        {
        }

        public void SetCursorType(CursorType cursorType)
        {
        }

        public void ShowTracker(TrackerHitResult trackerHitResult)
        {
        }

        public void ShowZoomRectangle(OxyRect rectangle)
        {
        }
    }
}
