// Stand-in of Android for this project: android.widget.EditText, a TextView whose text is editable;
// clickable, as Android's is (disabled, it takes a touch and does nothing).
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;

namespace Android.Widget
{
    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            Init();
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs)
        {
        }

        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        void Init()
        {
            Focusable = FocusableInTouchMode = Clickable = true;
            SetText(TextFormatted, BufferType.Editable);
        }

        public IEditable EditableText => TextFormatted as IEditable;

        public int SelectionStart { get; private set; }

        public int SelectionEnd { get; private set; }

        public void SetSelection(int index) => SetSelection(index, index);

        /// <summary>
        /// Any start and stop are stored as given, without checking them against the text length;
        /// Android throws for positions outside the text.
        /// </summary>
        public void SetSelection(int start, int stop)
        {
            SelectionStart = start;
            SelectionEnd = stop;
        }

        public void SelectAll() => SetSelection(0, Text.Length);

        protected override void SetTextCore(Java.Lang.ICharSequence value, BufferType type) => base.SetTextCore(value, BufferType.Editable);
    }
}
