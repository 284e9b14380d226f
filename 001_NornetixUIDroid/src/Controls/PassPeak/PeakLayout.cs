/*
 * Builds a horizontal row: an inflated surface that takes the free width, then four peak views.
 * These are the medical knowledge preview and full view, then the patient care preview and full
 * view. All four are always created. Options decide which ones show, and for each kind at most one
 * of preview and full is visible. HidePreviews later hides the previews or restores them against
 * the same Options.
 */
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Controls.PassPeak
{
    /// <summary>
    /// A map row: the inflated surface (at least SurfaceY high) and, at its right, the medical
    /// knowledge and patient care peaks of the row, as previews where the options say so. A peak
    /// that is not available is not shown.
    /// </summary>
    public class PeakLayout : LinearLayout
    {
        private readonly Options options;

        /// <summary>
        /// Private, so Build is the only way to get a layout with its views in place.
        /// </summary>
        private PeakLayout(Options options) : base(options.Context)
        {
            this.options = options;
            Orientation = Orientation.Horizontal;
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            SetGravity(GravityFlags.CenterVertical);
        }

        public View Surface { get; private set; }

        public MedicalKnowledgeView MedicalKnowledge { get; private set; }

        public MedicalKnowledgeView MedicalKnowledgePreview { get; private set; }

        public PatientCareView PatientCare { get; private set; }

        public PatientCareView PatientCarePreview { get; private set; }

        public static PeakLayout Build(int layout, Options options)
        {
            var peak = new PeakLayout(options);
            var context = options.Context;
            // Inflated without attaching, so the surface can be added with its own parameters
            // below, which replace the width from its layout file.
            peak.Surface = LayoutInflater.From(context).Inflate(layout, peak, false);
            // SetMinimumHeight takes pixels, so SurfaceY is in pixels.
            peak.Surface.SetMinimumHeight(options.SurfaceY);
            // Width 0 with weight 1 gives the surface all the width the peaks leave.
            peak.AddView(peak.Surface, new LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1));

            // MedicalKnowledge on with MedicalKnowledgePreview on shows the preview and hides the
            // full peak. With MedicalKnowledge off, both stay hidden.
            peak.MedicalKnowledgePreview = peak.Add(new MedicalKnowledgeView(context, true), options.MedicalKnowledge && options.MedicalKnowledgePreview);
            peak.MedicalKnowledge = peak.Add(new MedicalKnowledgeView(context, false), options.MedicalKnowledge && !options.MedicalKnowledgePreview);
            peak.PatientCarePreview = peak.Add(new PatientCareView(context, true), options.PatientCare && options.PatientCarePreivew);
            peak.PatientCare = peak.Add(new PatientCareView(context, false), options.PatientCare && !options.PatientCarePreivew);
            return peak;
        }

        /// <summary>
        /// Hides or shows again the preview peaks the options show.
        /// </summary>
        public void HidePreviews(bool hide)
        {
            // Options are read at call time, so a change made to them after Build shows here but
            // not on the full peaks. HidePreviews(false) shows a preview only where the options
            // allow it.
            MedicalKnowledgePreview.Visibility = !hide && options.MedicalKnowledge && options.MedicalKnowledgePreview ? ViewStates.Visible : ViewStates.Gone;
            PatientCarePreview.Visibility = !hide && options.PatientCare && options.PatientCarePreivew ? ViewStates.Visible : ViewStates.Gone;
        }

        private T Add<T>(T view, bool visible) where T : View
        {
            view.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
            AddView(view, new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent));
            return view;
        }

        public class Options
        {
            public Options(Context context, int surfaceY)
            {
                Context = context;
                SurfaceY = surfaceY;
            }

            public Context Context { get; }

            public int SurfaceY { get; }

            public bool MedicalKnowledge { get; set; }

            public bool MedicalKnowledgePreview { get; set; }

            public bool PatientCare { get; set; }

            public bool PatientCarePreivew { get; set; }
        }
    }
}
