/*
 * Converts presentation filter models into shapes whose JSON property names are fixed by the
 * attributes. The breakdown filter's selected pairs become a list of level and importance
 * segments. Each content table section becomes an entry that maps its content type to the selected
 * complexity and importance levels.
 */
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Articles;

namespace Nornetix.Core.Presentation.Topics.Html
{
    public class Segment
    {
        [Newtonsoft.Json.JsonProperty("level")]
        public int Level { get; set; }

        [Newtonsoft.Json.JsonProperty("importance")]
        public int Importance { get; set; }
    }

    public class Filter
    {
        [Newtonsoft.Json.JsonProperty("segments")]
        public IList<Segment> Segments { get; set; }
    }

    public class ComplexityImportanceFilter
    {
        [Newtonsoft.Json.JsonProperty("complexityLevels")]
        public ICollection<int> ComplexityLevels { get; set; }

        [Newtonsoft.Json.JsonProperty("importanceLevels")]
        public ICollection<int> ImportanceLevels { get; set; }
    }

    public static class TopicFilteringExtensions
    {
        public static Filter GetHtmlBulletsFilter(this BreakdownFilter model)
        {
            // Item1 of each selected pair becomes the level and Item2 becomes the importance.
            var segments = model.GetSelectedSegments().Select(s => new Segment { Level = s.Item1, Importance = s.Item2 }).ToList();

            return new Filter { Segments = segments };
        }

        public static IDictionary<ItemType, ComplexityImportanceFilter> GetHtmlContentFilter(this ContentTableModel model)
        {
            // ToDictionary throws ArgumentException if two sections share a content type. The
            // Selected collections are assigned as they are, so the filter refers to the same
            // collections as the model.
            return model.Sections.ToDictionary(s => s.ContentType, s => new ComplexityImportanceFilter
            {
                ImportanceLevels = s.Importance.Selected, 
                ComplexityLevels = s.Complexity.Selected
            });
        }
    }
}
