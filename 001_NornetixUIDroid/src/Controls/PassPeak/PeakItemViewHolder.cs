/*
 * Wraps a PeakLayout as a RecyclerView holder and forwards its surface and peak views, so binding
 * code reaches them through the holder.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Controls.PassPeak
{
    /// <summary>
    /// A holder of a peak row; its bindings are released when the row is recycled.
    /// </summary>
    public class PeakItemViewHolder : RecyclerView.ViewHolder, IRecycledObserver
    {
        private readonly PeakLayout layout;

        public PeakItemViewHolder(PeakLayout layout) : base(layout)
        {
            this.layout = layout;
        }

        public View Surface => layout.Surface;

        public MedicalKnowledgeView MedicalKnowledge => layout.MedicalKnowledge;

        public MedicalKnowledgeView MedicalKnowledgePreview => layout.MedicalKnowledgePreview;

        public PatientCareView PatientCare => layout.PatientCare;

        public PatientCareView PatientCarePreview => layout.PatientCarePreview;

        /// <summary>
        /// Holds the bindings made for the current row, one set per holder.
        /// </summary>
        public Bindings Bindings { get; } = new Bindings();

        public void HidePreviews(bool hide) => layout.HidePreviews(hide);

        /// <summary>
        /// Clearing on recycle stops the old row's bindings from reaching the views once the holder
        /// shows another row. An override must keep this call.
        /// </summary>
        public virtual void OnRecycle() => Bindings.Clear();
    }
}
