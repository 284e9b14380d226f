/*
 * Wraps each kind of study-plan day content (article, video, case and external link) in an item
 * that inherits an observable `Progress` from `DayContentItem`. `DayTechnique` holds a technique
 * brief but derives from `ObservableObject` directly, so it carries no progress value.
 */
using Microsoft.Toolkit.Mvvm.ComponentModel;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting.Colors;

#pragma warning disable CS8618, CS1591

namespace Nornetix.Core.Presentation.StudyPlans
{
    public class DayArticle : DayContentItem
    {
        public PostItem Article { get; set; }
    }

    public class DayVideo : DayContentItem
    {
        public VideoBrief Video { get; set; }
    }

    public class DayCase : DayContentItem
    {
        public CaseBrief Case { get; set; }
    }

    public class DayLink : DayContentItem
    {
        public ExternalLink Link { get; set; }
    }

    public class DayTechnique : ObservableObject
    {
        public Data.Techniques.TechniqueGuideBrief Technique { get; set; }
    }
}
