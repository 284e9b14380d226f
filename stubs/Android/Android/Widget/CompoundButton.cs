// Stand-in of Android for this project: android.widget.CompoundButton, a button that is checked or
// not; a click toggles it and its listeners hear of each change.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public abstract class CompoundButton : Button, ICheckable
    {
        bool isChecked;
        IOnCheckedChangeListener listener;

        protected CompoundButton(Context context) : base(context)
        {
        }

        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            isChecked = attrs?.GetAttributeBooleanValue(Android.Util.XmlAttributeSet.AndroidNs, "checked", false) ?? false;
        }

        protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                // Setting Checked from inside one of these callbacks runs them again, nested,
                // here; Android stores the new value but skips the nested calls.
                listener?.OnCheckedChanged(this, value);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                OnCheckedChangedInternal?.Invoke(this);
            }
        }

        internal Action<CompoundButton> OnCheckedChangedInternal { get; set; }

        public virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => this.listener = listener;

        public Android.Content.Res.ColorStateList ButtonTintList { get; set; }

        /// <summary>
        /// Both SetButtonDrawable overloads do nothing here; Android shows the given image as the
        /// button.
        /// </summary>
        public void SetButtonDrawable(int resId)
        {
        }

        public void SetButtonDrawable(Android.Graphics.Drawables.Drawable drawable)
        {
        }

        public interface IOnCheckedChangeListener : IJavaObject
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) => IsChecked = isChecked;

            public bool IsChecked { get; }
        }
    }

    public interface ICheckable : IJavaObject
    {
        bool Checked { get; set; }

        void Toggle();
    }
}
