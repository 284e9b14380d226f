namespace Nornetix.UI.Droid.Framework.Recycling
{
    /// <summary>
    /// A view holder told when its adapter recycles it.
    /// </summary>
    public interface IRecycledObserver
    {
        void OnRecycle();
    }

    /// <summary>
    /// A view holder told when its view is attached to or detached from the window.
    /// </summary>
    public interface IWindowAttachObserver
    {
        void OnAttachedToWindow();

        void OnDetachedFromWindow();
    }

    /// <summary>
    /// A view holder told when the list holding it is destroyed.
    /// </summary>
    public interface IDestroyedObserver
    {
        void OnDestroy();
    }

    /// <summary>
    /// A view holder of a section that opens and closes.
    /// </summary>
    public interface IExpandable
    {
        void SetExpanded(bool expanded, bool animated = false);
    }
}
