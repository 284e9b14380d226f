/*
 * Turns exam types into colour resource IDs and item types into drawable resource IDs through two
 * static lookup tables. Keys missing from a table fall back to a fixed default resource instead of
 * throwing.
 */
using System.Collections.Generic;

using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.QBank;

using Resource = Nornetix.UI.Droid.Resource;


namespace Nornetix.UI.Droid.Helpers;

public static class ResourceHelper
{
    /// <summary>
    /// Exam types missing here, and null, resolve to colorAccent in GetColorByExamType.
    /// </summary>
    private static readonly Dictionary<TestExamType, int> examTypesDictionary = new()
    {
        {TestExamType.all, Resource.Color.all},
        {TestExamType.step1, Resource.Color.step1},
        {TestExamType.subject, Resource.Color.subject},
        {TestExamType.step2, Resource.Color.step2},
        {TestExamType.peds, Resource.Color.peds},
        {TestExamType.step3, Resource.Color.step3},
        {TestExamType.front, Resource.Color.front},
    };

    private static readonly Dictionary<ItemType, int> iconTypesDictionary = new()
    {
        {ItemType.question, Resource.Drawable.pririlor},
        {ItemType.qComment, Resource.Drawable.icon1},
        {ItemType.note, Resource.Drawable.notes},
        {ItemType.user, Resource.Drawable.peoples},
        {ItemType.siteCourses, Resource.Drawable.sitecourses}
    };

    public static int GetColorByExamType(TestExamType? examType)
    {
        // For example, null or an unmapped type returns colorAccent, while step2 returns
        // Resource.Color.step2.
        if (examType == null || !examTypesDictionary.TryGetValue(examType.Value, out var value)) return Resource.Color.colorAccent;
        return value;
    }

    public static int GetImageResourceByItemType(ItemType itemType)
    {
        // Unmapped item types get the diagnostic drawable.
        return iconTypesDictionary.ContainsKey(itemType) ? iconTypesDictionary[itemType] : Resource.Drawable.diagnostic;
    }
}
