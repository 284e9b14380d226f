/*
 * Shows one publication in the SearchResultsTextRow layout by delegating all view lookup and
 * binding to an inner EvidenceViewHolder. CreateClickInteraction returns a tree-adapter decoration
 * that attaches only to these holders. On a click, the decoration finds the row's tree node by its
 * adapter position and passes that node to the callback.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Adapters.Evidence;
using Nornetix.UI.Droid.Framework.Recycling;
using System;

namespace Nornetix.UI.Droid.Fragments.ProfileInfo
{
    public class ProfilePublicationViewHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// Created and initialized against the row view in the constructor; UpdateData only
        /// forwards the item to it.
        /// </summary>
        private readonly EvidenceViewHolder _evidenceViewHolder;

        public void UpdateData(EvidenceItem model)
        {
            _evidenceViewHolder.UpdateData(model);
        }

        public ProfilePublicationViewHolder(View itemView) : base(itemView)
        {
            _evidenceViewHolder = new EvidenceViewHolder();
            _evidenceViewHolder.Initialize(itemView);
        }

        public static ProfilePublicationViewHolder Create(ViewGroup parent)
        {
            return new ProfilePublicationViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.SearchResultsTextRow,
                parent, false));
        }

        public static ITreeNodeViewHolderDecoration CreateClickInteraction(Action<Node> callback)
        {
            return new ClickDecoration(callback);
        }

        private class ClickDecoration : ITreeNodeViewHolderDecoration
        {
            private readonly Action<Node> _callback;

            public ClickDecoration(Action<Node> callback)
            {
                _callback = callback;
            }

            public bool CanAttachTo(TreeAdapter adapter, RecyclerView.ViewHolder holder)
            {
                // Keeps the click handler off holders of other types in the same TreeAdapter.
                return holder is ProfilePublicationViewHolder;
            }

            public void AttachTo(TreeAdapter adapter, RecyclerView.ViewHolder holder)
            {
                var itemHolder = (ProfilePublicationViewHolder)holder;
                itemHolder.ItemView.Click += (sender, args) =>
                {
                    // The position is read when the click happens, so a recycled holder reports
                    // the row it currently shows. A null callback makes the click do nothing.
                    var node = adapter.Tree.GetNode(itemHolder.AdapterPosition);
                    _callback?.Invoke(node);
                };
            }
        }
    }
}
