/*
 * Builds the upper-case registration label for an event list item from its days left at the given
 * time.
 */
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Infrastructure.Resources;
using System;

namespace Nornetix.Core.Presentation.Groups;

public static class DataExtensions
{
    public static string GetRegistrationDaysLeftMessage(this EventListItem item, DateTime now) => "REGISTER (" + item.GetDaysLeftMessage(now) + "!)";

    private static string GetDaysLeftMessage(this EventListItem item, DateTime now)
    {
        var daysLeft = item.DaysLeft(now);
        // One day takes the singular form: 1 gives "REGISTER (1 DAY LEFT!)" and 3 gives "REGISTER
        // (3 DAYS LEFT!)".
        return daysLeft == 1 ? "1 DAY LEFT" : $"{daysLeft} DAYS LEFT";
    }
}
