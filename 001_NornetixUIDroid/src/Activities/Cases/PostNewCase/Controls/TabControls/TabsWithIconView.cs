/*
 * Keeps the same selection contract as TabsHeaderView, but with IconWithTitleView buttons instead
 * of text titles and no invalid-state colouring. The BehaviorSubject holds the selected index,
 * restyles every tab when it changes and is exposed as IndexOfSelectedItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Android.Content;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    /// <summary>
    /// Tab titles as icon-and-title buttons side by side; a tap picks the tab, whose title is then
    /// bold.
    /// </summary>
    public class TabsWithIconView : EquallyDistributedHorizontalStackView, ITabsHeaderView
    {
        private readonly BehaviorSubject<int> selected = new(0);
        /// <summary>
        /// Number of tabs inserted; SelectItem accepts only indexes below it.
        /// </summary>
        private readonly int count;

        public TabsWithIconView(Context context, IEnumerable<FieldViewModel> models, CompositeDisposable subscriptions) : base(context)
        {
            foreach (var (model, index) in models.Select((x, i) => (x, i)))
            {
                var tab = new IconWithTitleView(context) { Title = model.Title };
                tab.SetMinimumHeight(40.Dp().Px);
                InsertItem(tab, ChildCount);
                count++;

                // The subject replays its current value, so each tab is styled as soon as it
                // subscribes, and tab 0 starts selected.
                selected
                    .Subscribe(current => tab.Style = current == index ? FormItemStyle.RequiredFieldTitle : FormItemStyle.OptionalFieldTitle)
                    .InScopeOf(subscriptions);
                tab.ObserveClick()
                    .Subscribe(_ => SelectItem(index))
                    .InScopeOf(subscriptions);
            }
        }

        public View Self => this;

        public IObservable<int> IndexOfSelectedItem => selected;

        public void SelectItem(int index)
        {
            // Ignoring out-of-range and repeated indexes keeps a pager echo from publishing the
            // same index again.
            if (index >= 0 && index < count && selected.Value != index)
                selected.OnNext(index);
        }
    }
}
