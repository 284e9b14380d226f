/*
 * Groups pass-peak items under a title and refreshes them together from a data-layer Item. The
 * section hides itself when built with hideIfEmpty and none of its items exist. SetProgress is the
 * virtual per-item step that a subclass can replace.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.PassPeak;
using Nornetix.Core.Presentation.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.Presentation.PassPeak
{
    public class PassPeakSection : ObservableObject
    {
        public string Title { get; }
        public bool Hidden
        {
            get => hidden;
            protected set => SetAndRaiseIfChanged(ref hidden, value);
        }
        public ObservableCollectionEx<PassPeakItem> Items { get; } = new ObservableCollectionEx<PassPeakItem>();

        public PassPeakSection(string title, bool hideIfEmpty, params ItemType[] items)
        {
            Title = title;
            this.hideIfEmpty = hideIfEmpty;

            Items.AddRange(items.Select(PassPeakItem.Create));
        }

        /// <summary>
        /// Leaves Title null and hideIfEmpty false, so a section built this way is never hidden.
        /// </summary>
        public PassPeakSection(IEnumerable<PassPeakItem> items)
        {
            Items.AddRange(items);
        }

        /// <summary>
        /// Applies setOptions to every item of one type and returns the section, so calls can be
        /// chained after construction.
        /// </summary>
        public PassPeakSection WithItemsOptions(ItemType type, Action<PassPeakItem> setOptions)
        {
            foreach (var item in Items.Where(x => x.PassPeakItemType == type))
            {
                setOptions(item);
            }
            return this;
        }

        public PassPeakSection Update(Data.PassPeak.Item value)
        {
            for (var i = 0; i < Items.Count; ++i)
            {
                Items[i] = SetProgress(value, Items[i]);
            }
            RefreshHidden();

            return this;
        }

        private void RefreshHidden()
        {
            // With no items at all, All returns true, so an empty section built with hideIfEmpty
            // is hidden.
            Hidden = hideIfEmpty && Items.All(x => x.NotExists);
        }

        protected virtual PassPeakItem SetProgress(Data.PassPeak.Item value, PassPeakItem item)
        {
            PassPeakItem.Update(item, value);
            return item;
        }

        protected bool hidden;
        protected bool hideIfEmpty;
    }
}
