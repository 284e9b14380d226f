// Stand-in of Android for this project: android.app.DatePickerDialog. It keeps the date it shows
// (months from 0, as Android's) and shows it as a phone's date spinners do, in fields a person
// types into (Year, Month 1-12, Day), then Cancel and OK; OK takes the typed date (UpdateDate,
// kept in range as a spinner keeps it) and confirms it with OnClick, which calls the callback with
// the date.
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class DatePickerDialog : Dialog, IDialogInterfaceOnClickListener
    {
        readonly EventHandler<DateSetEventArgs> callback;
        readonly EditText year;
        readonly EditText month;
        readonly EditText day;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            callback = callBack;
            this.year = new EditText(context) { Hint = "Year" };
            month = new EditText(context) { Hint = "Month" };
            day = new EditText(context) { Hint = "Day" };
            var cancel = new Button(context) { Text = "Cancel", Id = 0x0102001a };
            cancel.Click += (_, _) => Cancel();
            var ok = new Button(context) { Text = "OK", Id = 0x01020019 };
            ok.Click += (_, _) =>
            {
                UpdateDate(Typed(this.year, Year), Typed(month, MonthOfYear + 1) - 1, Typed(day, DayOfMonth));
                OnClick(this, DialogButtonType.Positive);
            };
            var layout = new LinearLayout(context) { Orientation = Orientation.Vertical };
            foreach (var view in new View[] { this.year, month, day, cancel, ok })
                layout.AddView(view);
            SetContentView(layout);
            UpdateDate(year, monthOfYear, dayOfMonth);
        }

        public int Year { get; private set; }

        public int MonthOfYear { get; private set; }

        public int DayOfMonth { get; private set; }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            Year = Math.Clamp(year, 1900, 2100);
            MonthOfYear = Math.Clamp(month, 0, 11);
            DayOfMonth = Math.Clamp(dayOfMonth, 1, DateTime.DaysInMonth(Year, MonthOfYear + 1));
            this.year.Text = Year.ToString();
            this.month.Text = (MonthOfYear + 1).ToString();
            day.Text = DayOfMonth.ToString();
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            callback?.Invoke(this, new DateSetEventArgs(Year, MonthOfYear, DayOfMonth));
            Dismiss();
        }

        // A field's typed number, or the value it had where the text is none.
        static int Typed(EditText field, int shown) => int.TryParse(field.Text, out var typed) ? typed : shown;

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(int year, int monthOfYear, int dayOfMonth)
            {
                Year = year;
                MonthOfYear = monthOfYear;
                DayOfMonth = dayOfMonth;
            }

            public int Year { get; }

            public int MonthOfYear { get; }

            public int DayOfMonth { get; }

            public DateTime Date => new(Year, MonthOfYear + 1, DayOfMonth);
        }
    }
}
