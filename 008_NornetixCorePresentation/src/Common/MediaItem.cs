/*
 * Describes one image or video entry with an id, a URL, video content and a loose bag of named
 * properties. Static helpers build image items from URLs, and extension methods read and write the
 * property bag with typed access.
 */
using System.Collections.Generic;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Data.Videos;

namespace Nornetix.Core.Presentation.Common;

public class MediaItem
{
    public string? Id { get; set; }
    public MediaItemType Type { get; set; }
    public string? Url { get; set; }
    public VideoContent Video { get; set; }
    public IDictionary<string, object>? Properties { get; set; }

    public static MediaItem ImageFromUrl(string url)
    {
        return new MediaItem() { Type = MediaItemType.Image, Url = url };
    }

    /// <summary>
    /// This is a lazy iterator, so new MediaItem objects are created on every enumeration; each id
    /// is the index from Indexed turned into a string.
    /// </summary>
    public static IEnumerable<MediaItem> ImageFromUrlWithAutoincrementedIds(IEnumerable<string> urls)
    {
        foreach (var (url, i) in urls.Indexed())
        {
            yield return new MediaItem { Type = MediaItemType.Image, Url = url, Id = i.ToString() };
        }
    }
}

public static class MediaItemExtensions
{
    /// <summary>
    /// Returns default(T) when there is no dictionary, when the key is missing, or when the stored
    /// object cannot be cast to T; a boxed int read as long, for example, falls back to default.
    /// </summary>
    public static T GetProperty<T>(this MediaItem item, string key)
    {
        if (item.Properties == null)
            return default;

        if (item.Properties.TryGetValue(key, out var property))
        {
            try
            {
                return (T)property;
            }
            catch
            {
                return default;
            }
        }

        return default;
    }

    public static MediaItem SetProperty(this MediaItem item, string key, object? value)
    {
        // The dictionary is created on first use, an existing key is overwritten, and the same
        // item is returned so calls can be chained.
        item.Properties ??= new Dictionary<string, object>();
        item.Properties[key] = value;
        return item;
    }
}
