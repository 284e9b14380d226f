/*
 * Splits a run of consecutive days, starting at StartDate and lasting Duration days, into calendar
 * months for a month-by-month grid. Calendar builds one MonthDayRange per month the span touches
 * and trims the first and last ones to the span's ends. Days are counted by a global index from
 * StartDate, which maps to a month index plus an offset inside that month (a MonthDay).
 * MonthDayRange places each offset into a week row and a weekday column that start at a chosen
 * first weekday. Calendar also keeps its own set of collapsed month indices.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Nornetix.Core.Presentation.StudyPlans
{
  public class Calendar
  {
    public Calendar(DateTime startDate, int duration, DayOfWeek weekStartsAt = DayOfWeek.Sunday)
    {
      WeekStartsAt = weekStartsAt;
      Duration = duration;

      StartDate = startDate;
      // EndDate is inclusive, so a duration of 30 starting on January 15 ends on February 13.
      EndDate = startDate.AddDays(duration - 1);

      int numberOfMonths = NumberOfMonths;
      // Counts months from StartDate's month to EndDate's month inclusive; November of one year to
      // February of the next gives 1*12 + 2 - 11 + 1 = 4.
      months = new MonthDayRange[numberOfMonths];

      if (numberOfMonths == 1)
      {
        // A one-month span is trimmed at both ends.
        months[0] = new MonthDayRange(0, StartDate.Year, StartDate.Month, StartDate.Day, EndDate.Day, WeekStartsAt);
      }
      else
      {
        // The loop fills only the interior months, with null bounds that become the whole month.
        var monthDate = new DateTime(StartDate.Year, StartDate.Month, 1).AddMonths(1);
        for (int i = 1; i < numberOfMonths - 1; i++)
        {
          months[i] = new MonthDayRange(i, monthDate.Year, monthDate.Month,  null, null, WeekStartsAt);
          monthDate = monthDate.AddMonths(1);
        }
        // The first and last months are set after the loop and trimmed at one end each; for two
        // months the loop body never runs.
        months[0] = new MonthDayRange(0, StartDate.Year, StartDate.Month, StartDate.Day, null, WeekStartsAt);
        months[numberOfMonths - 1] = new MonthDayRange(numberOfMonths - 1, EndDate.Year, EndDate.Month, null, EndDate.Day, WeekStartsAt);
      }
    }

    public DayOfWeek WeekStartsAt { get; }
    public DateTime StartDate { get; }
    public DateTime EndDate { get; }
    public int Duration { get; }
    public int NumberOfMonths => (EndDate.Year - StartDate.Year) * 12 + EndDate.Month - StartDate.Month + 1;

    public DateTime GetDate(int dayIndex) => StartDate.AddDays(dayIndex);

    public MonthDayRange GetMonth(int index) => months[index];

    public IReadOnlyList<MonthDayRange> Months => months;

    // Get global day index for a given offset inside a month
    public int GetDayIndex(int monthIndex, int dayOffset) =>
      Enumerable.Range(0, monthIndex).Aggregate(0, (count, i) => count + GetMonth(i).DaysCount) + dayOffset;

    public bool IsCollapsed(int monthIndex) => collapsed.Contains(monthIndex);
    public void SetCollapsed(int monthIndex, bool isCollapsed)
    {
      if (isCollapsed) collapsed.Add(monthIndex);
      else collapsed.Remove(monthIndex);
    }

    /// <summary>
    /// Retrieves all day indices of a given month.
    /// </summary>
    /// <param name="monthIndex">Index representing a given month.</param>
    /// <returns>A range of all days in the month.</returns>
    public IEnumerable<int> EnumerateDaysOfMonth(int monthIndex)
    {
      // Each GetDayIndex call sums DaysCount over all preceding months, so with a first month of
      // January 15 to 31 (17 days), month 1 starts at global index 17.
      var monthStart = GetDayIndex(monthIndex, 0);
      var monthEnd = GetDayIndex(monthIndex, Months[monthIndex].DaysCount - 1);
      return Enumerable.Range(monthStart, monthEnd - monthStart + 1);
    }

    /// <summary>
    /// Returns the [month year] string of the month at a given index.
    /// The year is only appended if it differs from current year.
    /// </summary>
    /// <param name="monthIndex">Index representing the month.</param>
    /// <returns>String representing the month and year.</returns>
    public string GetMonthTitle(int monthIndex)
    {
      var monthRange = Months[monthIndex];
      var monthName = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.GetMonthName(monthRange.Month);
      // The year is compared with the system clock, so the same month's title can change from one
      // year to the next.
      return (monthRange.Year == System.DateTime.Now.Year ? monthName : $"{monthName}, {monthRange.Year}").ToUpperInvariant();
    }

    public MonthDay GetMonthDay(DateTime date)
    {
      // Time of day is dropped before comparing, so any time on EndDate still falls inside the
      // span.
      date = date.Date;
      // Out-of-span dates give the same value as MonthDay.None.
      if (date < StartDate || date > EndDate) return new MonthDay(-1, -1);
      int monthIndex = 12 * (date.Year - StartDate.Year) + (date.Month - StartDate.Month);
      // The offset is measured from the month's StartDay, so in the first month offset 0 is
      // StartDate itself.
      int dayOffset = date.Day - months[monthIndex].StartDay;

      return new MonthDay(monthIndex, dayOffset);
    }

    public void CollapseAllExceptMonthForDate(DateTime date)
    {
      // Assumes StartDate <= date <= EndDate
      int monthIndex = 12 * (date.Year - StartDate.Year) + date.Month - StartDate.Month;

      for (int i = 0; i < months.Length; i++)
      {
        collapsed.Add(i);
      }
      // If date lies outside the span, the computed index matches no month, and every month stays
      // collapsed.
      collapsed.Remove(monthIndex);
    }

    readonly MonthDayRange[] months;
    /// <summary>
    /// Month indices that are currently collapsed. SetCollapsed adds any int without a range check.
    /// </summary>
    readonly HashSet<int> collapsed = new();
  }

  /// <summary>
  /// One month's slice of the span, covering days StartDay to EndDay inclusive. Index is its
  /// position in Calendar.Months.
  /// </summary>
  public class MonthDayRange
  {
#pragma warning disable SA1313
    public int Year { get; }
    public int Month { get; }
    public int StartDay { get; }
    public int EndDay { get; }
#pragma warning restore SA1313

    public DayOfWeek WeekStartsAt { get; }
    public int Index { get; }

    public MonthDayRange(int index, int year, int month, int? startDay, int? endDay, DayOfWeek weekStartsAt = DayOfWeek.Sunday)
    {
      Index = index;
      WeekStartsAt = weekStartsAt;
      Year = year;
      Month = month;
      // Null bounds default to the first and last day of the month.
      StartDay = startDay ?? 1;
      EndDay = endDay ?? DateTime.DaysInMonth(Year, month);
    }

    /// <summary>
    /// The week row of the last day plus one.
    /// </summary>
    public int NumberOfWeeks => GetWeekRowIndexByOffest(EndDay - StartDay) + 1;
    public int DaysCount => EndDay - StartDay + 1;

    public int GetWeekRowIndexByOffest(int offset)
    {
      var startDate = new DateTime(Year, Month, StartDay);
      // The column of StartDay; a Wednesday start (3) with weeks starting Monday (1) gives (3 + 6)
      // % 7 = 2.
      var diff = ((int)startDate.DayOfWeek + WeekStartDayAdjustment) % 7;
      // With that start, offset 5 falls on the next Monday and gives row (2 + 5) / 7 = 1.
      return (diff + offset) / 7;
    }

    // 0 -> 'weekStartsAt'
    public int GetDayColumnIndexByOffset(int offset)
    {
      var startDate = new DateTime(Year, Month, StartDay);
      return ((int)startDate.DayOfWeek + WeekStartDayAdjustment + offset) % 7;
    }

    public DateTime GetDate(int offset) => new DateTime(Year, Month, StartDay).AddDays(offset);

    /// <summary>
    /// Adding 7 keeps the sum non-negative before the modulo.
    /// </summary>
    int WeekStartDayAdjustment => 7 - (int)WeekStartsAt;
  }

  public readonly struct MonthDay : IEquatable<MonthDay>
  {
    public MonthDay(int monthIndex, int dayOffset)
    {
      MonthIndex = monthIndex;
      DayOffset = dayOffset;
    }

    public int MonthIndex { get; }
    public int DayOffset { get; }

    /// <summary>
    /// Matches the value GetMonthDay returns for dates outside the span.
    /// </summary>
    public static readonly MonthDay None = new(-1, -1);

    public bool Equals(MonthDay other) => MonthIndex == other.MonthIndex && DayOffset == other.DayOffset;

    public override bool Equals(object obj) => obj is MonthDay other && Equals(other);

    public override int GetHashCode() => HashCode.Combine(MonthIndex, DayOffset);

    public override string ToString() => $"({MonthIndex},{DayOffset})";

    public static bool operator ==(MonthDay lhs, MonthDay rhs) => lhs.Equals(rhs);

    public static bool operator !=(MonthDay lhs, MonthDay rhs) => !(lhs == rhs);

    public void Deconstruct(out int monthIndex, out int dayOffset) =>
      (monthIndex, dayOffset) = (MonthIndex, DayOffset);
  }
}
