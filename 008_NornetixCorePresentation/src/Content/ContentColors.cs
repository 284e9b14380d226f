/*
 * Maps content item types to hex colour strings for display. Each named property and GetColorCode
 * read one shared table, and a type with no entry gets the default colour.
 */
namespace Nornetix.Core.Presentation.Content;

using System.Collections.Generic;
using Nornetix.Core.Data.Common;

public static class ContentColors
{
    private const string DefaultColor = "#D7D7D7";
    
    /// <summary>
    /// Some types share a value: Topic and FlashCard share one, and TechniqueGuide and SkillStep
    /// share another. Sheet has an entry but no named property, so it can only be reached through
    /// GetColorCode.
    /// </summary>
    private static readonly Dictionary<ItemType, string> Map = new Dictionary<ItemType, string>
    {
        { ItemType.Topic, "#39B1EB" },
        { ItemType.FlashCard, "#39B1EB" },
        { ItemType.Question, "#61B096" },
        { ItemType.Evidence, "#FDD16B" },
        { ItemType.Case, "#FD6C6A" },
        { ItemType.Video, "#F5A868" },
        { ItemType.Sheet, "#3c71a8" },
        { ItemType.TechniqueGuide, "#3EBDC9" },
        { ItemType.SkillStep, "#3EBDC9" },
    };

    public static string Topic => GetColorCode(ItemType.Topic);
    public static string FlashCard => GetColorCode(ItemType.FlashCard);
    public static string Question => GetColorCode(ItemType.Question);
    public static string Evidence => GetColorCode(ItemType.Evidence);
    public static string Case => GetColorCode(ItemType.Case);
    public static string Video => GetColorCode(ItemType.Video);
    public static string TechniqueGuide => GetColorCode(ItemType.TechniqueGuide);
    public static string SkillStep => GetColorCode(ItemType.SkillStep);

    /// <summary>
    /// TryGetValue avoids a KeyNotFoundException for unmapped types and returns DefaultColor for
    /// them instead.
    /// </summary>
    public static string GetColorCode(ItemType type) => Map.TryGetValue(type, out var color) ? color : DefaultColor;
}
