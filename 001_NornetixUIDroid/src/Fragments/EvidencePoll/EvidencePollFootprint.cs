/*
 * Shows a poll's footprint chart. On each view creation it inflates the fragment layout, finds the
 * PlotView and hands it the chart data from the PollViewModel's summary, so the chart is drawn
 * anew whenever the view is rebuilt.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Nornetix.Core.Presentation.Poll;
using Nornetix.UI.Droid.Helpers.Chart;
using OxyPlot.Xamarin.Android;

namespace Nornetix.UI.Droid.Fragments.EvidencePoll
{
    public class EvidencePollFootprint : NotPayloadedViewModelFragment<PollViewModel>
    {
        private PlotView plotView;

        public EvidencePollFootprint()
        {
        }

        public EvidencePollFootprint(PollViewModel viewModel) : base(viewModel)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = inflater.Inflate(Resource.Layout.poll_efootprint_fragment, null);

            plotView = view.FindViewById<PlotView>(Resource.Id.plot_view);

            EfootprintHelper.DrawChart(plotView, ViewModel.Summary.ChartView, true, false);

            return view;
        }


        /// <summary>
        /// Left empty, so nothing is restored from saved state and the view model must come from
        /// elsewhere.
        /// </summary>
        protected override void RecreateViewModelFromState(Bundle savedInstanceState) { }
    }
}
