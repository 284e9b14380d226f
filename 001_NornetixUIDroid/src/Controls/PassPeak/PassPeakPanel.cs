using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.PassPeak;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Controls.PassPeak
{
    /// <summary>
    /// The PassPeak (mastery) panel of a topic, question, article, case, video or technique guide:
    /// its title (the item's, where the model has one), a tap on it collapses or expands the panel,
    /// and each shown section's items as progress squares (SimpleProgressIndicator) with their titles
    /// and counts. The panel shows while its model is enabled. A PassPeakModel whose sections are
    /// not built yet gets the peak's sections: medical knowledge for a topic's item, patient care
    /// for a technique's, as the maps' peaks show them (MedicalKnowledgeView, PatientCareView).
    /// </summary>
    public class PassPeakPanel : LinearLayout
    {
        private TextView header;
        private TextView focus;
        private LinearLayout content;
        private Action toggle;
        private Action render;
        private bool pending;
        private readonly List<Action> detachItems = new List<Action>();

        protected PassPeakPanel(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public PassPeakPanel(Context context) : base(context)
        {
            Initialize();
        }

        public PassPeakPanel(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        private void Initialize()
        {
            Orientation = Orientation.Vertical;
            Visibility = ViewStates.Gone;
            header = new TextView(Context);
            header.Click += (_, _) => toggle?.Invoke();
            AddView(header);
            focus = new TextView(Context) { Visibility = ViewStates.Gone };
            AddView(focus);
            content = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            AddView(content);
        }

        public IBinding Bind(PassPeakModel model)
        {
            void EnsureSections()
            {
                if (model.Sections.Count == 0 && !string.IsNullOrEmpty(model.ItemId))
                {
                    model.Sections.Add(model.IsItemTopic
                        ? new PassPeakSection("Medical Knowledge", true, ItemType.Topic, ItemType.Question, ItemType.Evidence, ItemType.Case, ItemType.Video)
                        : new PassPeakSection("Patient Care", true, ItemType.TaskList, ItemType.SelfMastery, ItemType.Assessment, ItemType.SkillsLog)
                            .WithItemsOptions(ItemType.Assessment, item =>
                            {
                                // The achieved level counts up to 5, as the patient care peak shows it.
                                item.MaxValue = 5;
                                item.ShowAsPercent = false;
                            }));
                }
            }

            EnsureSections();
            return Bind(model, model.Sections, model.Toggle, () =>
            {
                EnsureSections();
                return (model.Enabled, model.HasTitle ? model.ItemTitle : null, model.Collapsed, null);
            });
        }

        public IBinding Bind(TopicPassPeakModel model) =>
            Bind(model, model.Sections, model.Toggle, () => (model.Enabled, model.HasTitle ? model.ItemTitle : null, model.Collapsed, model.Focus));

        private IBinding Bind(INotifyPropertyChanged model, ObservableCollectionEx<PassPeakSection> sections, Action toggle,
            Func<(bool Enabled, string Title, bool Collapsed, string Focus)> state)
        {
            this.toggle = toggle;
            render = () => Show(sections, state());
            PropertyChangedEventHandler changed = (_, _) => Refresh();
            NotifyCollectionChangedEventHandler listed = (_, _) => Refresh();
            model.PropertyChanged += changed;
            sections.CollectionChanged += listed;
            render();
            return new GenericBinding(() =>
            {
                model.PropertyChanged -= changed;
                sections.CollectionChanged -= listed;
                DetachItems();
                this.toggle = null;
                render = null;
            });
        }

        /// <summary>
        /// The panel is shown again once the changes told at once have all come (an update tells
        /// of each item's values).
        /// </summary>
        private void Refresh()
        {
            if (pending)
                return;
            pending = true;
            Post(() =>
            {
                pending = false;
                render?.Invoke();
            });
        }

        private void DetachItems()
        {
            foreach (var detach in detachItems)
                detach();
            detachItems.Clear();
        }

        private void Show(IList<PassPeakSection> sections, (bool Enabled, string Title, bool Collapsed, string Focus) state)
        {
            DetachItems();
            Visibility = state.Enabled ? ViewStates.Visible : ViewStates.Gone;
            header.Text = state.Title ?? "PassPeak";
            focus.Text = state.Focus;
            focus.Visibility = state.Focus != null && !state.Collapsed ? ViewStates.Visible : ViewStates.Gone;
            content.Visibility = state.Collapsed ? ViewStates.Gone : ViewStates.Visible;
            content.RemoveAllViews();
            foreach (var section in sections.ToList())
            {
                Follow(section);
                if (section.Hidden)
                    continue;
                if (!string.IsNullOrEmpty(section.Title))
                    content.AddView(new TextView(Context) { Text = section.Title });
                foreach (var item in section.Items.Where(x => !x.NotExists))
                {
                    Follow(item);
                    content.AddView(ItemRow(item));
                }
            }
        }

        private void Follow(INotifyPropertyChanged source)
        {
            PropertyChangedEventHandler changed = (_, _) => Refresh();
            source.PropertyChanged += changed;
            detachItems.Add(() => source.PropertyChanged -= changed);
            if (source is PassPeakSection section)
            {
                NotifyCollectionChangedEventHandler listed = (_, _) => Refresh();
                section.Items.CollectionChanged += listed;
                detachItems.Add(() => section.Items.CollectionChanged -= listed);
            }
        }

        /// <summary>
        /// An item's progress square (in percent, or its value on its own scale where it is not
        /// shown as a percent), its title and, where it has any, its focus count of all.
        /// </summary>
        private View ItemRow(PassPeakItem item)
        {
            var row = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            var square = new SimpleProgressIndicator(Context)
            {
                ProgressColors = ProgressColors.Topic,
                Value = item.Progress
            };
            if (!item.ShowAsPercent)
                square.Text = (item.Progress * item.MaxValue / 100).ToString("0.#", CultureInfo.InvariantCulture);
            var size = 32.Dp().Px;
            row.AddView(square, new LayoutParams(size, size));
            var counts = item.Counts.Total > 0 ? $" ({item.Counts.Completion} of {item.Counts.Total})" : string.Empty;
            // The items the model names no title for (flash cards, podcasts, red flags) go by their type.
            var title = string.IsNullOrEmpty(item.Title) ? item.PassPeakItemType.ToString() : item.Title;
            row.AddView(new TextView(Context) { Text = title + counts });
            return row;
        }
    }
}
