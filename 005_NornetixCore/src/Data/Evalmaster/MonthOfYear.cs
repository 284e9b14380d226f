/*
 * Represents a calendar month as a year and month pair, convertible to and from DateTime.
 * Arithmetic runs through one month count, Year * 12 + Month, which AddMonths offsets and the
 * count constructor splits back. The comparison operators use that count, while Equals and
 * CompareTo compare Year and Month directly.
 */
using Newtonsoft.Json;
using System;

namespace Nornetix.Core.Data.Evalmaster
{
    public struct MonthOfYear : IComparable<MonthOfYear>
    {
        /// <summary>
        /// Stores year and month as given, with no range check, and is the constructor used when
        /// reading from JSON.
        /// </summary>
        [JsonConstructor]
        public MonthOfYear(int year, int month)
        {
            Year = year;
            Month = month;
        }

        /// <summary>
        /// A remainder of 0 means December of the year before. For example, 24252 splits into 2021
        /// and 0, which becomes 2020 month 12, matching 2020 * 12 + 12.
        /// </summary>
        public MonthOfYear(int numberOfMonths)
        {
            var year = numberOfMonths / 12;
            var month = numberOfMonths % 12;

            if (month == 0)
            {
                year -= 1;
                month = 12;
            }

            Year = year;
            Month = month;
        }

        public int Year { get; }
        public int Month { get; }
        private int NumberOfMonths => (Year * 12) + Month;

        public static implicit operator MonthOfYear(DateTime date) => new MonthOfYear(date.Year, date.Month);
        /// <summary>
        /// Yields the first day of the month; the DateTime constructor throws if Month is outside 1
        /// to 12.
        /// </summary>
        public static implicit operator DateTime(MonthOfYear monthOfYear) => new DateTime(monthOfYear.Year, monthOfYear.Month, 1);

        /// <summary>
        /// November 2020 is 24251; adding 3 gives 24254, which splits into 2021 month 2.
        /// </summary>
        public MonthOfYear AddMonths(int months) => new MonthOfYear(NumberOfMonths + months);

        public bool Equals(MonthOfYear other) => Year == other.Year && Month == other.Month;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;

            return obj is MonthOfYear && Equals((MonthOfYear)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (Year * 397) ^ Month;
            }
        }

        public int CompareTo(MonthOfYear other)
        {
            var resultYearsComparison = Year.CompareTo(other.Year);

            if (resultYearsComparison != 0) return resultYearsComparison;

            return Month.CompareTo(other.Month);
        }

        public static bool operator ==(MonthOfYear x, MonthOfYear y) => x.NumberOfMonths == y.NumberOfMonths;
        public static bool operator !=(MonthOfYear x, MonthOfYear y) => x.NumberOfMonths != y.NumberOfMonths;

        public static bool operator <(MonthOfYear x, MonthOfYear y) => x.NumberOfMonths < y.NumberOfMonths;
        public static bool operator >(MonthOfYear x, MonthOfYear y) => x.NumberOfMonths > y.NumberOfMonths;
        public static bool operator <=(MonthOfYear x, MonthOfYear y) => x.NumberOfMonths <= y.NumberOfMonths;
        public static bool operator >=(MonthOfYear x, MonthOfYear y) => x.NumberOfMonths >= y.NumberOfMonths;
    }
}
