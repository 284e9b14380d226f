// Stand-in of Android for this project: android.widget.RadioGroup; of its radio buttons one at a
// time is checked, and a change raises CheckedChange.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class RadioGroup : LinearLayout
    {
        IOnCheckedChangeListener listener;
        bool updating;

        public RadioGroup(Context context) : base(context) => Orientation = Orientation.Vertical;

        /// <summary>
        /// Orientation is not set here, while Android's group reads the orientation attribute with
        /// vertical as its default.
        /// </summary>
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected RadioGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public int CheckedRadioButtonId { get; private set; } = View.NoId;

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => this.listener = listener;

        public override void OnViewAdded(View child)
        {
            base.OnViewAdded(child);
            if (child is RadioButton button)
            {
                // As Android's group does, a button added without an id gets one, so one check
                // clears the others.
                if (button.Id == View.NoId)
                    button.Id = View.GenerateViewId();
                button.OnCheckedChangedInternal = OnChildChecked;
                if (button.Checked)
                    Check(button.Id);
            }
        }

        void OnChildChecked(CompoundButton button)
        {
            if (!updating && button.Checked)
                Check(button.Id);
        }

        public void Check(int id)
        {
            if (id == CheckedRadioButtonId)
                return;
            updating = true;
            try
            {
                for (var i = 0; i < ChildCount; i++)
                    if (GetChildAt(i) is RadioButton button)
                        button.Checked = button.Id == id && id != View.NoId;
            }
            finally
            {
                updating = false;
            }
            CheckedRadioButtonId = id;
            listener?.OnCheckedChanged(this, id);
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        public void ClearCheck() => Check(View.NoId);

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public interface IOnCheckedChangeListener : IJavaObject
        {
            void OnCheckedChanged(RadioGroup group, int checkedId);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) => CheckedId = checkedId;

            public int CheckedId { get; }
        }
    }
}
