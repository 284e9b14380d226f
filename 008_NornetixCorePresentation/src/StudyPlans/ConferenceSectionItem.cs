/*
 * View model for an expandable conference section in a tree: it holds child nodes, display text,
 * moderators and per-kind attachment counts. The section raises change notifications only for
 * Expanded, and on each real change it calls OnExpandClick so the owner can react. The Has* flags
 * are computed on each read from the text, moderators and counts, so views must re-read them.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Common.TreeInterfaces;
using Microsoft.Toolkit.Mvvm.ComponentModel;

namespace Nornetix.Core.Presentation.StudyPlans;

public class ConferenceSectionItem: ObservableObject, ITreeExpandableNode
{
    public ConferenceSectionItem(ITreeNodeContent conferenceItemContent, ConferenceItemType itemType, IList<ITreeNode> items)
    {
        NodeContent = conferenceItemContent;
        NodeType = (int)itemType;
        Items = items;
    }
    
    public List<ObjectLink> Moderators { get; } = new();

    /// <summary>
    /// Called with this section only when Expanded actually changes, after the property change is
    /// raised; setting the same value again does not call it.
    /// </summary>
    public Action<ITreeExpandableNode> OnExpandClick { get; set; }

    public IList<ITreeNode> Items { get; }
    public ITreeNodeContent NodeContent { get; }
    public int NodeType { get; }

    private bool _expanded = false;
    public bool Expanded
    {
        get => _expanded;
        set
        {
            // SetAndRaiseIfChanged reports whether the value changed, so the callback is skipped
            // when a view writes back the current state.
            if (SetAndRaiseIfChanged(ref _expanded, value))
            {
                OnExpandClick?.Invoke(this);
            }
        }
    }

    public string Title { get; internal set; }

    public string StartTime { get; internal set; }
    public string EndTime { get; internal set; }

    public bool HasTimeFrame
    {
        get
        {
            // True when either bound is present, so a section with only a start time still shows a
            // time frame.
            return !string.IsNullOrEmpty(StartTime) || !string.IsNullOrEmpty(EndTime);
        }
    }
    
    public string Location { get; internal set; }

    public bool HasLegend
    {
        get
        {
            // True when there is a location or at least one moderator; an empty Moderators list
            // with a null or empty Location gives false.
            return !string.IsNullOrEmpty(Location) || Moderators.Count > 0;
        }
    }

    public bool HasAttachments
    {
        get
        {
            return AttachmentsCount > 0;
        }
    }

    /// <summary>
    /// Recomputed on every read from the eight counts and never cached; for example, 2 topics and 1
    /// video give 3, so HasAttachments is true.
    /// </summary>
    public int AttachmentsCount
    {
        get
        {
            return TopicsCount + TechniquesCount + ArticlesCount + CasesCount + VideosCount + ExamsCount + DocumentsCount +
                   LinksCount;
        }
    }

    public int TopicsCount { get; internal set; }
    
    public int TechniquesCount { get; internal set; }

    public int ArticlesCount { get; internal set; }

    public int VideosCount { get; internal set; }

    public int CasesCount { get; internal set; }

    public int ExamsCount { get; internal set; }

    public int DocumentsCount { get; internal set; }

    public int LinksCount { get; internal set; }
}
