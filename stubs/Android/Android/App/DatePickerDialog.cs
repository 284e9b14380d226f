// Stand-in of Android for this project: android.app.DatePickerDialog. It keeps the date it shows
// (months from 0, as Android's); the host picks one with UpdateDate and confirms it with OnClick,
// which calls the callback with the date.
using Android.Content;

namespace Android.App
{
    public class DatePickerDialog : Dialog, IDialogInterfaceOnClickListener
    {
        readonly EventHandler<DateSetEventArgs> callback;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            callback = callBack;
            UpdateDate(year, monthOfYear, dayOfMonth);
        }

        public int Year { get; private set; }

        public int MonthOfYear { get; private set; }

        public int DayOfMonth { get; private set; }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            Year = year;
            MonthOfYear = month;
            DayOfMonth = dayOfMonth;
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            callback?.Invoke(this, new DateSetEventArgs(Year, MonthOfYear, DayOfMonth));
            Dismiss();
        }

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
