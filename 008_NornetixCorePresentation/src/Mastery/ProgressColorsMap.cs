/*
 * Picks hex colour strings for progress and achievement displays from fixed six-step palettes.
 * ItemTypeExtensions maps an item type to a palette key. The ProgressColors singletons each hold
 * one key and look up their palette in ProgressColorsMap only when a colour is requested. A
 * progress value is bucketed into one of six indexes by ChooseColor, while an achieved level is
 * rounded up and clamped first. Palettes are stored without the leading '#', which is added on
 * return.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Mastery;

public static class ItemTypeExtensions
{
    /// <summary>
    /// Maps item types to colour scales. Unlisted types fall back to Self.
    /// </summary>
    public static ProgressType ToProgressType(this ItemType itemType)
    {
        // Facult y and the listed content types have their own palette keys; any other item type,
        // including one added later to ItemType, falls back to Self.
        switch (itemType)
        {
            case ItemType.Topic:
                return ProgressType.Topics;
            case ItemType.Question:
                return ProgressType.Questions;
            case ItemType.Video:
                return ProgressType.Videos;
            case ItemType.Case:
                return ProgressType.Cases;
            case ItemType.FlashCard:
                return ProgressType.Cards;
            case ItemType.TaskList:
                return ProgressType.Tasks;
            case ItemType.Faculty:
                return ProgressType.Faculty;
            default:
                return ProgressType.Self;
        }
    }
}

public static class ProgressColors
{
    /// <summary>
    /// Each property is created once, and all callers share the same instance.
    /// </summary>
    public static IProgressColors Question { get; } = new ProgressColorsImpl(ProgressType.Questions);
    
    public static IProgressColors Evidence { get; } = new ProgressColorsImpl(ProgressType.Articles);
    
    public static IProgressColors Card { get; } = new ProgressColorsImpl(ProgressType.Cards);
    
    public static IProgressColors Case { get; } = new ProgressColorsImpl(ProgressType.Cases);
    
    public static IProgressColors Video { get; } = new ProgressColorsImpl(ProgressType.Videos);

    public static IProgressColors Topic { get; } = new ProgressColorsImpl(ProgressType.Topics);
    
    public static IProgressColors Task { get; } = new ProgressColorsImpl(ProgressType.Tasks);
    
    public static IProgressColors Self { get; } = new ProgressColorsImpl(ProgressType.Self);

    public static IAchievedLevelColors AchievedLevel { get; } = new AchievedLevelColorsImpl();
    
    /// <summary>
    /// Maps a value to a palette index: below 1 gives 0, then one step per 20 points, and 80 or
    /// more gives 5. For example, 45 gives colors[3], and 150 gives colors[5]. The array must have
    /// at least six entries.
    /// </summary>
    private static string ChooseColor(string[] colors, int value)
    {
        if (value < 1)
            return colors[0];
        if (value >= 1 && value < 20)
            return colors[1];
        if (value >= 20 && value < 40)
            return colors[2];
        if (value >= 40 && value < 60)
            return colors[3];
        if (value >= 60 && value < 80)
            return colors[4];

        return colors[5];
    }

    private class ProgressColorsImpl : IProgressColors
    {
        private readonly ProgressType _type;

        public ProgressColorsImpl(ProgressType type)
        {
            _type = type;
        }

        public string GetProgressColor(int? progress)
        {
            // A null progress counts as 0, so it gets the first, lightest palette entry.
            var color = ChooseColor(ProgressColorsMap.ProgressColorsExt[_type], progress ?? 0);
            return "#" + color;
        }
    }
    
    private class AchievedLevelColorsImpl : IAchievedLevelColors
    {
        public string GetForegroundColor(float? value)
        {
            // The same level picks both the text colour and the background colour, so the two stay
            // paired.
            var level = NormalizeLevel(value);
            var color = ProgressColorsMap.ProgressTextColorsExt[ProgressType.Faculty][level];
            return "#" + color;
        }

        public string GetBackgroundColor(float? value)
        {
            var level = NormalizeLevel(value);
            var color = ProgressColorsMap.ProgressColorsExt[ProgressType.Faculty][level];
            return "#" + color;
        }

        /// <summary>
        /// Null gives level 0. Any other value is rounded up and clamped to 1..5, so 0 gives 1, 2.3
        /// gives 3 and 7 gives 5. Index 0 is therefore reached only when the value is null.
        /// </summary>
        private static int NormalizeLevel(float? value)
        {
            return value == null ? 0 : Math.Min(5, Math.Max(1, (int)Math.Ceiling(value ?? 0)));

        }
    }
}

public static class ProgressColorsMap
{
    /// <summary>
    /// Each array holds six hex colours without '#', indexed 0..5 as chosen by ChooseColor or
    /// NormalizeLevel. Both dictionaries are public and can be changed at run time.
    /// </summary>
    public static Dictionary<ProgressType, string[]> ProgressColorsExt;
    public static Dictionary<ProgressType, string[]> ProgressTextColorsExt;
    static ProgressColorsMap()
    {
        ProgressColorsExt = new Dictionary<ProgressType, string[]>
        {
            {ProgressType.Topics, new[] {"f9f9f9", "C9E9F9", "81CDF2", "5DBFEE", "39B1EB", "2F91C1"}},
            {ProgressType.Questions, new[] {"f9f9f9", "D3E9E2", "9ACCBC", "7DBEA9", "61B096", "50917B"}},
            {ProgressType.Articles, new[] {"f9f9f9", "FEF2D6", "FDE1A0", "FDD985", "FDD16B", "CFAD5D"}},
            {ProgressType.Videos, new[] {"f9f9f9", "FCE7D5", "F8C79E", "F6B783", "F5A868", "C88A57"}},
            {ProgressType.Cases, new[] {"f9f9f9", "FED6D6", "FDA1A0", "FD8685", "FD6C6A", "D05957"}},
            {ProgressType.Cards, new[] {"f9f9f9", "C9E9F9", "81CDF2", "5DBFEE", "39B1EB", "2F91C1"} },
            {ProgressType.Tasks, new[] {"f9f9f9", "FFE2B9", "FFBC5C", "FFA92E", "FF9600", "E88A03"}},
            {ProgressType.Self, new[] {"f9f9f9", "CAEDF0", "84D5DC", "61C9D2", "3EBDC9", "339BA5"}},
            {ProgressType.Faculty, new [] {"FFFFFF", "C9D8E7", "82A4C7", "5F8AB7", "3C71A8", "325D8A"}}
        };
        ProgressTextColorsExt = new Dictionary<ProgressType, string[]>
        {
            {ProgressType.Topics, new[] {"2F91C1", "2F91C1", "FFFFFF", "FFFFFF", "FFFFFF", "FFFFFF"}},
            {ProgressType.Questions, new[] {"50917B", "50917B", "FFFFFF", "FFFFFF", "FFFFFF", "FFFFFF"}},
            {ProgressType.Articles, new[] {"CFAD5D", "CFAD5D", "FFFFFF", "FFFFFF", "FFFFFF", "FFFFFF"}},
            {ProgressType.Videos, new[] {"C88A57", "C88A57", "FFFFFF", "FFFFFF", "FFFFFF", "FFFFFF"}},
            {ProgressType.Cases, new[] {"D05957", "D05957", "FFFFFF", "FFFFFF", "FFFFFF", "FFFFFF"}},
            {ProgressType.Tasks, new[] {"FFFFFF", "E88A03", "FFFFFF", "FFFFFF", "FFFFFF", "FFFFFF"}},
            {ProgressType.Self, new[] {"FFFFFF", "339BA5", "FFFFFF", "FFFFFF", "FFFFFF", "FFFFFF"}},
            {ProgressType.Faculty, new [] {"325D8A", "325D8A", "FFFFFF", "FFFFFF", "FFFFFF", "FFFFFF"}}
        };
        // After this line, Cards and Topics point to the same array instance, so changing an
        // element under one key also changes it under the other.
        ProgressColorsExt[ProgressType.Cards] = ProgressColorsExt[ProgressType.Topics];
    }
}
