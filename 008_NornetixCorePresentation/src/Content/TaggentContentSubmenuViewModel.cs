/*
 * Lists the content kinds that have tagged items, together with their counts, all taken from one
 * service summary loaded on first start. After that, counts are kept current from
 * TaggedContentChangedMessage broadcasts, such as the ones the dashboard sends when its total
 * changes. The handler is registered with RegisterOffline in the constructor, registered again
 * with Register while the screen is started, and unregistered on stop.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.GlobalEvents;
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Content
{
    /// <summary>
    /// One submenu row. Count is changed in place when loading and on update messages, and ToString
    /// shows a row such as "Videos (3)".
    /// </summary>
    public class TaggentContentSubmenuItem
    {
        public TaggentContentSubmenuItem(ItemType itemType, string title, int count = 0)
        {
            ItemType = itemType;
            Title = title;
            Count = count;
        }
        
        public ItemType ItemType { get;}
        public string Title { get; }
        public int Count { get; set;}
        public override string ToString()
        {
            return $"{Title} ({Count})";
        }
    }
    public class TaggentContentSubmenuViewModel : ViewModel, IScreen, ITrackable, ITitleProvider
    {
        private readonly IContentService _service;
        /// <summary>
        /// The nine kinds in display order. These same instances are reused, with their counts
        /// overwritten on load and on each message.
        /// </summary>
        private TaggentContentSubmenuItem[] items = new[]
        {
            new TaggentContentSubmenuItem(ItemType.Topic, "Topics", 0),
            new TaggentContentSubmenuItem(ItemType.Card, "Cards", 0),
            new TaggentContentSubmenuItem(ItemType.Question, "Questions", 0),
            new TaggentContentSubmenuItem(ItemType.Article, "Articles", 0),
            new TaggentContentSubmenuItem(ItemType.Case, "Cases", 0),
            new TaggentContentSubmenuItem(ItemType.Video, "Videos", 0),
            new TaggentContentSubmenuItem(ItemType.Podcast, "Podcasts", 0),
            new TaggentContentSubmenuItem(ItemType.TechniqueGuide, "Techniques", 0),
            new TaggentContentSubmenuItem(ItemType.Skill, "Technique Steps", 0),
        };
        public SimpleDynamicCollection<TaggentContentSubmenuItem> Items { get; } = new();

        public TaggentContentSubmenuViewModel(IContentService service)
        {
            _service = service;
            Load = new AsyncOperation(
                async (ct) =>
                {
                    // Once a load has succeeded, running the operation again does nothing.
                    if (!IsLoaded)
                    {
                        var summary = await _service.GetSummary(ct);
                        var items = new List<TaggentContentSubmenuItem>();
                        foreach (var item in this.items)
                        {
                            // Every kind in items needs an entry in _updateActions; a missing kind
                            // would throw KeyNotFoundException.
                            var value = _updateActions[item.ItemType](summary);
                            // A null count hides the kind and stores 0, while a real count of 0
                            // still shows the row. For example, if VideosCount is null, Videos is
                            // left out.
                            item.Count = value ?? 0;
                            if (value.HasValue)
                            {
                                items.Add(item);
                            }
                        }

                        Items.Load(items);
                        // IsLoaded is set only after the list has been filled, so a cancelled or
                        // failed load leaves it false and the next start tries again.
                        IsLoaded = true;
                        OnPropertyChanged(nameof(IsLoaded));
                    }
                });
            EventManager.Instance.RegisterOffline<TaggedContentChangedMessage>(this, ContentChanged);
        }

        private static readonly Dictionary<ItemType, Func<Summary, int?>> _updateActions = new()
        {
            { ItemType.Topic, s => s.TopicsCount },
            { ItemType.Card, s => s.CardsCount },
            { ItemType.Question, s => s.QuestionsCount },
            { ItemType.Article, s => s.ArticlesCount },
            { ItemType.Case, s => s.CasesCount },
            { ItemType.Video, s => s.VideosCount },
            { ItemType.Podcast, s => s.PodcastsCount },
            { ItemType.TechniqueGuide, s => s.TechniqueGuidesCount },
            { ItemType.Skill, s => s.SkillsCount }
        };

        public bool IsLoaded { get; private set; } = false;
        
        public IAsyncOperation Load { get; }

        public string Title => Localizer.Localize("TaggedContent");

        protected override void OnStart()
        {
            EventManager.Instance.Register<TaggedContentChangedMessage>(this, ContentChanged);
            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning();
            }
        }

        protected override void OnStop()
        {
            // Only an unfinished first load is cancelled, and the next start retries it.
            if (!IsLoaded && Load.IsRunning.Value)
            {
                Load.Cancel();
            }
            EventManager.Instance.Unregister<TaggedContentChangedMessage>(this, ContentChanged);
        }

        private void ContentChanged(TaggedContentChangedMessage msg)
        {
            // Every row of the message's kind is updated. Update sets the count directly, while
            // Decrement and Increment clamp at zero, so a count of 2 decremented by 5 becomes 0.
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                if (item.ItemType == msg.ItemType)
                {
                    switch (msg.ChangeType)
                    {
                        case ContentChangeType.Update:
                            item.Count = msg.Value;
                            break;
                        case ContentChangeType.Decrement:
                            item.Count = Math.Max(0, item.Count - msg.Value);
                            break;
                        case ContentChangeType.Increment:
                            item.Count = Math.Max(0, item.Count + msg.Value);
                            break;
                    }
                    // The same object is written back to its index to signal that this row
                    // changed.
                    Items[i] = item;
                }
            }
        }

        public Screen GetScreenInfo()
        {
            return new Screen
            {
                Name = Infrastructure.Resources.Analytics.TaggentContentSubmenu
            };
        }
    }
}
