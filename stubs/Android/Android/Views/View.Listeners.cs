// Stand-in of Android for this project: android.view.View's listeners and their events. Setting a
// listener and subscribing to the event both work; the view calls both when the action happens.
using Android.Graphics;

namespace Android.Views
{
    public partial class View
    {
        IOnClickListener onClickListener;
        IOnLongClickListener onLongClickListener;
        IOnTouchListener onTouchListener;
        IOnFocusChangeListener onFocusChangeListener;
        IOnKeyListener onKeyListener;
        readonly List<IOnLayoutChangeListener> onLayoutChangeListeners = new();
        readonly List<IOnAttachStateChangeListener> onAttachStateChangeListeners = new();

        public event EventHandler Click;

        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<TouchEventArgs> Touch;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public event EventHandler<KeyEventArgs> KeyPress;

        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        public event EventHandler<ViewAttachedToWindowEventArgs> ViewAttachedToWindow;

        public event EventHandler<ViewDetachedFromWindowEventArgs> ViewDetachedFromWindow;

        public void SetOnClickListener(IOnClickListener l)
        {
            onClickListener = l;
            Clickable = true;
        }

        public void SetOnLongClickListener(IOnLongClickListener l)
        {
            onLongClickListener = l;
            LongClickable = true;
        }

        public void SetOnTouchListener(IOnTouchListener l) => onTouchListener = l;

        public void SetOnFocusChangeListener(IOnFocusChangeListener l) => onFocusChangeListener = l;

        public void SetOnKeyListener(IOnKeyListener l) => onKeyListener = l;

        public void AddOnLayoutChangeListener(IOnLayoutChangeListener listener) => onLayoutChangeListeners.Add(listener);

        public void RemoveOnLayoutChangeListener(IOnLayoutChangeListener listener) => onLayoutChangeListeners.Remove(listener);

        public void AddOnAttachStateChangeListener(IOnAttachStateChangeListener listener) => onAttachStateChangeListeners.Add(listener);

        public void RemoveOnAttachStateChangeListener(IOnAttachStateChangeListener listener) => onAttachStateChangeListeners.Remove(listener);

        public bool HasOnClickListeners => onClickListener != null || Click != null;

        /// <summary>
        /// Both the listener and the Click event run here; Android's click also plays the click
        /// sound and sends an accessibility event.
        /// </summary>
        public virtual bool PerformClick()
        {
            var handled = false;
            if (onClickListener != null)
            {
                onClickListener.OnClick(this);
                handled = true;
            }
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
                handled = true;
            }
            return handled;
        }

        public virtual bool PerformLongClick()
        {
            var handled = onLongClickListener?.OnLongClick(this) ?? false;
            if (LongClick != null)
            {
                var args = new LongClickEventArgs(true);
                LongClick(this, args);
                handled |= args.Handled;
            }
            return handled;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Enabled && onTouchListener != null && onTouchListener.OnTouch(this, e))
                return true;
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                    return true;
            }
            return OnTouchEvent(e);
        }

        // A tap (Up) on an enabled clickable view clicks it.
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!Enabled || !(Clickable || LongClickable || HasOnClickListeners))
                return false;
            if (e.Action == MotionEventActions.Up)
                PerformClick();
            return true;
        }

        /// <summary>
        /// The key listener runs even on a disabled view here, and unhandled keys reach no
        /// OnKeyDown or OnKeyUp; Android checks Enabled and passes them on.
        /// </summary>
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (onKeyListener != null && onKeyListener.OnKey(this, e.KeyCode, e))
                return true;
            if (KeyPress != null)
            {
                var args = new KeyEventArgs(true, e.KeyCode, e);
                KeyPress(this, args);
                return args.Handled;
            }
            return false;
        }

        internal void DispatchLayoutChange(int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
        {
            foreach (var listener in onLayoutChangeListeners.ToList())
                listener.OnLayoutChange(this, left, top, right, bottom, oldLeft, oldTop, oldRight, oldBottom);
            LayoutChange?.Invoke(this, new LayoutChangeEventArgs(left, top, right, bottom, oldLeft, oldTop, oldRight, oldBottom));
        }

        internal virtual void DispatchAttachedToWindow()
        {
            OnAttachedToWindow();
            foreach (var listener in onAttachStateChangeListeners.ToList())
                listener.OnViewAttachedToWindow(this);
            ViewAttachedToWindow?.Invoke(this, new ViewAttachedToWindowEventArgs(this));
        }

        internal virtual void DispatchDetachedFromWindow()
        {
            OnDetachedFromWindow();
            foreach (var listener in onAttachStateChangeListeners.ToList())
                listener.OnViewDetachedFromWindow(this);
            ViewDetachedFromWindow?.Invoke(this, new ViewDetachedFromWindowEventArgs(this));
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        public interface IOnClickListener : Android.Runtime.IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnLongClickListener : Android.Runtime.IJavaObject
        {
            bool OnLongClick(View v);
        }

        public interface IOnTouchListener : Android.Runtime.IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public interface IOnFocusChangeListener : Android.Runtime.IJavaObject
        {
            void OnFocusChange(View v, bool hasFocus);
        }

        public interface IOnKeyListener : Android.Runtime.IJavaObject
        {
            bool OnKey(View v, Keycode keyCode, KeyEvent e);
        }

        public interface IOnLayoutChangeListener : Android.Runtime.IJavaObject
        {
            void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom);
        }

        public interface IOnAttachStateChangeListener : Android.Runtime.IJavaObject
        {
            void OnViewAttachedToWindow(View attachedView);

            void OnViewDetachedFromWindow(View detachedView);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) => Handled = handled;

            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) => HasFocus = hasFocus;

            public bool HasFocus { get; }
        }

        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e)
            {
                Handled = handled;
                KeyCode = keyCode;
                Event = e;
            }

            public bool Handled { get; set; }

            public Keycode KeyCode { get; }

            public KeyEvent Event { get; }
        }

        public class LayoutChangeEventArgs : EventArgs
        {
            public LayoutChangeEventArgs(int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
                OldLeft = oldLeft;
                OldTop = oldTop;
                OldRight = oldRight;
                OldBottom = oldBottom;
            }

            public int Left { get; }

            public int Top { get; }

            public int Right { get; }

            public int Bottom { get; }

            public int OldLeft { get; }

            public int OldTop { get; }

            public int OldRight { get; }

            public int OldBottom { get; }
        }

        public class ViewAttachedToWindowEventArgs : EventArgs
        {
            public ViewAttachedToWindowEventArgs(View attachedView) => AttachedView = attachedView;

            public View AttachedView { get; }
        }

        public class ViewDetachedFromWindowEventArgs : EventArgs
        {
            public ViewDetachedFromWindowEventArgs(View detachedView) => DetachedView = detachedView;

            public View DetachedView { get; }
        }
    }
}
