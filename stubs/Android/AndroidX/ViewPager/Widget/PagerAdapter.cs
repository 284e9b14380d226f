// Stand-in of Android for this project: androidx.viewpager.widget.PagerAdapter, the pages of a
// ViewPager; a data change makes the pager build its pages again.
using Android.Database;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        readonly List<DataSetObserver> observers = new();

        internal ViewPager Pager { get; set; }

        protected PagerAdapter()
        {
        }

        protected PagerAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public abstract int Count { get; }

        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new Java.Lang.RuntimeException("Required method instantiateItem was not overridden");

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new Java.Lang.RuntimeException("Required method destroyItem was not overridden");

        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }

        public virtual void StartUpdate(ViewGroup container)
        {
        }

        public virtual void FinishUpdate(ViewGroup container)
        {
        }

        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        public virtual float GetPageWidth(int position) => 1f;

        public virtual Android.OS.IParcelable SaveState() => null;

        public virtual void RestoreState(Android.OS.IParcelable state, Java.Lang.ClassLoader loader)
        {
        }

        public void RegisterDataSetObserver(DataSetObserver observer) => observers.Add(observer);

        public void UnregisterDataSetObserver(DataSetObserver observer) => observers.Remove(observer);

        public virtual void NotifyDataSetChanged()
        {
            // All the pager's pages are destroyed and made again and GetItemPosition is never
            // asked, while AndroidX's ViewPager keeps pages reported PositionUnchanged and moves
            // or drops only the others.
            Pager?.Populate();
            foreach (var observer in observers.ToList())
                observer.OnChanged();
        }
    }
}
