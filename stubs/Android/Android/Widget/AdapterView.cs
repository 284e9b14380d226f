// Stand-in of Android for this project: android.widget.AdapterView, a view of an adapter's items.
// It makes a child view for every item when the adapter is set or says its data changed (there
// is no scrolling window), and raises ItemClick when an item is clicked (PerformItemClick). A
// spinner given an adapter with items selects the first, as Android's does.
using Android.Content;
using Android.Database;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        protected AdapterView(Context context) : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public event EventHandler<NothingSelectedEventArgs> NothingSelected;

        IOnItemClickListener onItemClickListener;

        public IOnItemClickListener OnItemClickListener
        {
            get => onItemClickListener;
            set => onItemClickListener = value;
        }

        public IOnItemSelectedListener OnItemSelectedListener { get; set; }

        public abstract IAdapter RawAdapter { get; set; }

        public int Count => RawAdapter?.Count ?? 0;

        public Java.Lang.Object GetItemAtPosition(int position) => RawAdapter?.GetItem(position);

        public virtual int SelectedItemPosition { get; protected set; } = InvalidPosition;

        public virtual Java.Lang.Object SelectedItem => SelectedItemPosition >= 0 ? GetItemAtPosition(SelectedItemPosition) : null;

        // Android's spinner selects its first item when it is given an adapter that has items, and
        // tells its listeners at the next layout; the stand-in has no layout pass, so it tells them
        // when the view is attached to its window, unless a selection was made (and told) since.
        bool selectionUntold;

        protected void SelectFirstItem()
        {
            SelectedItemPosition = Count > 0 ? 0 : InvalidPosition;
            selectionUntold = Count > 0;
        }

        internal override void DispatchAttachedToWindow()
        {
            base.DispatchAttachedToWindow();
            if (selectionUntold)
                SetSelection(SelectedItemPosition);
        }

        /// <summary>
        /// Listeners are told at once and on every call, even when the position is unchanged;
        /// Android tells them after the next layout and only when the selection changed.
        /// </summary>
        public virtual void SetSelection(int position)
        {
            selectionUntold = false;
            SelectedItemPosition = position;
            if (position >= 0 && position < Count)
            {
                OnItemSelectedListener?.OnItemSelected(this, GetChildAt(position), position, RawAdapter.GetItemId(position));
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(position), position, RawAdapter.GetItemId(position)));
            }
            else
            {
                OnItemSelectedListener?.OnNothingSelected(this);
                NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
            }
        }

        /// <summary>
        /// Both the listener and the ItemClick handlers run; in Xamarin.Android the event is
        /// carried by the same Java listener, so setting one replaces the other.
        /// </summary>
        public virtual bool PerformItemClick(View view, int position, long id)
        {
            var handled = false;
            if (onItemClickListener != null)
            {
                onItemClickListener.OnItemClick(this, view, position, id);
                handled = true;
            }
            if (ItemClick != null)
            {
                ItemClick(this, new ItemClickEventArgs(this, view, position, id));
                handled = true;
            }
            return handled;
        }

        public bool PerformItemLongClick(View view, int position, long id)
        {
            var args = new ItemLongClickEventArgs(true, this, view, position, id);
            ItemLongClick?.Invoke(this, args);
            return ItemLongClick != null && args.Handled;
        }

        public int GetPositionForView(View view)
        {
            for (var child = view; child != null; child = child.Parent as View)
                if (child.Parent == this)
                    return IndexOfChild(child);
            return InvalidPosition;
        }

        /// <summary>
        /// Only stored; Android shows it in place of the list while the adapter is empty.
        /// </summary>
        public View EmptyView { get; set; }

        public interface IOnItemClickListener : IJavaObject
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public interface IOnItemSelectedListener : IJavaObject
        {
            void OnItemSelected(AdapterView parent, View view, int position, long id);

            void OnNothingSelected(AdapterView parent);
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }

        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id)
                : base(parent, view, position, id) => Handled = handled;

            public bool Handled { get; set; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
            }
        }

        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent) => Parent = parent;

            public AdapterView Parent { get; }
        }

        // Keeps the children in step with the adapter.
        internal sealed class AdapterObserver : DataSetObserver
        {
            readonly Action changed;

            public AdapterObserver(Action changed) => this.changed = changed;

            public override void OnChanged() => changed();

            public override void OnInvalidated() => changed();
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public abstract T Adapter { get; set; }

        public override IAdapter RawAdapter
        {
            get => Adapter;
            set => Adapter = (T)value;
        }
    }
}
