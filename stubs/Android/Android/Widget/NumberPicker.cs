// Stand-in of Android for this project: android.widget.NumberPicker; it keeps its range, value and
// displayed values, and raises ValueChanged when its value is set to another one.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public class NumberPicker : LinearLayout
    {
        int value;
        string[] displayedValues;

        public NumberPicker(Context context) : base(context)
        {
        }

        public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected NumberPicker(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<ValueChangeEventArgs> ValueChanged;

        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        public bool WrapSelectorWheel { get; set; }

        public int Value
        {
            get => value;
            set
            {
                // Clamps even when WrapSelectorWheel is set, and raises ValueChanged; Android's
                // setValue wraps in that case and does not notify its listener.
                var newValue = Math.Clamp(value, MinValue, Math.Max(MinValue, MaxValue));
                if (newValue == this.value)
                    return;
                var oldValue = this.value;
                this.value = newValue;
                ValueChanged?.Invoke(this, new ValueChangeEventArgs(this, oldValue, newValue));
            }
        }

        public void SetDisplayedValues(string[] values) => displayedValues = values;

        public string[] GetDisplayedValues() => displayedValues;

        public class ValueChangeEventArgs : EventArgs
        {
            public ValueChangeEventArgs(NumberPicker picker, int oldVal, int newVal)
            {
                Picker = picker;
                OldVal = oldVal;
                NewVal = newVal;
            }

            public NumberPicker Picker { get; }

            public int OldVal { get; }

            public int NewVal { get; }
        }
    }
}
