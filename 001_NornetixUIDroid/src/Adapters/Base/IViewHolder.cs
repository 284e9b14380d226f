using Android.Views;

namespace Nornetix.UI.Droid.Adapters.Base
{
    /// <summary>
    /// A list item's holder: finds its views once, then shows one model after another.
    /// </summary>
    public interface IViewHolder<T>
    {
        void Initialize(View view);

        void UpdateData(T model);
    }
}
