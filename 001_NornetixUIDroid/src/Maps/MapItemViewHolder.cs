/*
 * Builds the map rows shown by a TreeAdapter, plus an optional click behavior for them. Create
 * inflates the row layout inside a PeakLayout set up from the two PassPeakInfo values and the
 * surface height. Once added to the adapter, the click decoration attaches to every
 * MapItemViewHolder the adapter creates and maps taps back to tree nodes.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Controls.PassPeak;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Maps
{
    /// <summary>
    /// An item row of a map: its title on the surface and the item's peaks.
    /// </summary>
    public class MapItemViewHolder : PeakItemViewHolder
    {
        public MapItemViewHolder(PeakLayout layout) : base(layout)
        {
            Title = ItemView.FindViewById<TextView>(Resource.Id.mapTitle);
        }

        public TextView Title { get; }

        /// <summary>
        /// The surface height is read from dimension resources in pixels and truncated to int; each
        /// PassPeakInfo supplies both the availability and the preview of its peak.
        /// </summary>
        public static MapItemViewHolder Create(ViewGroup parent, PassPeakInfo medicalKnowledgeInfo, PassPeakInfo patientCareInfo)
        {
            return new MapItemViewHolder(
                PeakLayout.Build(
                    Resource.Layout.layout_map_item,
                    new PeakLayout.Options(parent.Context,
                        (int)parent.Resources.GetDimension(Resource.Dimension.normalMapSurfaceY))
                    {
                        MedicalKnowledge = medicalKnowledgeInfo.Available,
                        MedicalKnowledgePreview = medicalKnowledgeInfo.Preview,
                        PatientCare = patientCareInfo.Available,
                        PatientCarePreivew = patientCareInfo.Preview,
                    }));
        }

        /// <summary>
        /// A tap on an item row reports the row's node to the callback.
        /// </summary>
        public static ITreeNodeViewHolderDecoration CreateClickInteraction(Action<Node> callback)
        {
            return new ClickDecoration(callback);
        }

        private class ClickDecoration : ITreeNodeViewHolderDecoration
        {
            private readonly Action<Node> callback;

            public ClickDecoration(Action<Node> callback)
            {
                this.callback = callback;
            }

            /// <summary>
            /// Other holders of the same adapter get no click handler.
            /// </summary>
            public bool CanAttachTo(TreeAdapter adapter, RecyclerView.ViewHolder holder) => holder is MapItemViewHolder;

            public void AttachTo(TreeAdapter adapter, RecyclerView.ViewHolder holder)
            {
                holder.ItemView.Click += (sender, args) =>
                {
                    // Read at tap time, so the node is correct even after rows above it were
                    // inserted or removed; NoPosition means the holder has no row at the moment.
                    var position = holder.AdapterPosition;
                    if (position != RecyclerView.NoPosition)
                        callback?.Invoke(adapter.Tree.GetNode(position));
                };
            }
        }
    }
}
