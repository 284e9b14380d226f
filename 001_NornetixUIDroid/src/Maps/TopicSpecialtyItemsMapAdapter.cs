using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Topics;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Maps
{
    /// <summary>
    /// The topic map: a row opening the high-yield topics above the specialty's sections.
    /// </summary>
    public class TopicSpecialtyItemsMapAdapter : SpecialtyItemsMapAdapter
    {
        private const int HighYieldViewType = 4;

        private readonly SpecialtyTopicMapViewModel _model;

        public TopicSpecialtyItemsMapAdapter(SpecialtyTopicMapViewModel model, Options options) : base(model, options)
        {
            _model = model;
        }

        protected override Tree BuildTree()
        {
            // BuildTree runs from the base constructor, before the model field is set.
            var tree = new Tree();
            tree.Children.Add(new Node { NodeType = HighYieldViewType });
            AppendMapTo(tree);
            return tree;
        }

        public override int GetNodeViewType(Node node) =>
            node.NodeType == HighYieldViewType ? HighYieldViewType : base.GetNodeViewType(node);

        public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType != HighYieldViewType)
                return base.OnCreateNodeViewHolder(parent, viewType);

            var row = new TextView(parent.Context)
            {
                Text = "High Yield Topics",
                Gravity = GravityFlags.CenterVertical,
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, 50.Dp().Px),
            };
            row.SetPadding(16.Dp().Px, 0, 16.Dp().Px, 0);
            row.Click += (_, _) => _model.ShowHighYieldDashboard.Execute(null);
            return new SimpleViewHolder(row);
        }

        public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
        {
            if (node.NodeType != HighYieldViewType)
                base.OnBindNodeViewHolder(holder, node);
        }
    }
}
