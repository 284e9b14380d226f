using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Framework.Recycling
{
    /// <summary>
    /// Behaviour a TreeAdapter adds to the holders it creates, once per holder, to those it can
    /// attach to.
    /// </summary>
    public interface ITreeNodeViewHolderDecoration
    {
        bool CanAttachTo(TreeAdapter adapter, RecyclerView.ViewHolder holder);

        void AttachTo(TreeAdapter adapter, RecyclerView.ViewHolder holder);
    }
}
