/*
 * Formats TestItem values as short display strings and maps its completion, success and required
 * flags to a TestItemState.
 */
using System;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public static class TestItemExtension
    {
        /// <summary>
        /// Builds a string of the non-zero hours, minutes and seconds, each with a leading space;
        /// for example, 3725 gives " 1h 2m 5s" and 60 gives " 1m". Null or 0 gives an empty string,
        /// and the item itself is not read.
        /// </summary>
        public static string GetDuration(this TestItem item, int? seconds)
        {
            var timeSpan = new TimeSpan(0, 0, seconds ?? 0);
            var result = string.Empty;
            if (timeSpan.Hours > 0)
                result += $" {timeSpan.Hours}h";

            if (timeSpan.Minutes > 0)
                result += $" {timeSpan.Minutes}m";

            if (timeSpan.Seconds > 0)
                result += $" {timeSpan.Seconds}s";

            if (!string.IsNullOrEmpty(result))
                return result;

            return string.Empty;
        }

        public static string GetDuration(this TestItem item)
        {
            // Adds a trailing semicolon to the TimeLimit duration, so 600 gives " 10m;", and
            // returns empty when there is no positive time.
            var args = GetDuration(item, item.TimeLimit);
            if (!string.IsNullOrEmpty(args))
                return args + ";";

            return string.Empty;
        }

        public static string GetRecomendedDate(this TestItem item)
        {
            if (!item.RecommendedDate.HasValue)
                return string.Empty;

            // Uses the short date pattern of the current culture.
            return item.RecommendedDate.Value.ToString("d");
        }

        public static string GetScore(this TestItem item)
        {
            // A lifted comparison: a null MinScore compares as false, so null and 0 both give an
            // empty string, and 70 gives "70% min;".
            if (item.MinScore > 0)
                return string.Format("{0}% min;", item.MinScore.Value);

            return string.Empty;
        }

        /// <summary>
        /// Completed chooses between succeeded and failed, and otherwise the test is waiting;
        /// Required then selects the Important variant. Started is not read, so a started but
        /// unfinished test counts as waiting.
        /// </summary>
        public static TestItemState GetState(this TestItem item)
        {
            if (item.Completed)
            {
                if (item.Succeed)
                {
                    if (!item.Required)
                        return TestItemState.Succeed;

                    return TestItemState.ImportantSucceed;
                }

                if (!item.Required)
                    return TestItemState.Failed;

                return TestItemState.ImportantFailed;
            }

            if (!item.Required)
                return TestItemState.Waiting;

            return TestItemState.ImportantWaiting;
        }
    }
}
