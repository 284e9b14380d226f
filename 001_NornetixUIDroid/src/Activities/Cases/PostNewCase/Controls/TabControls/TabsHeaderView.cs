/*
 * Lays out one text title per field model in an equally distributed row; a tap or SelectItem sets
 * the selected index, which restyles the titles and is published through IndexOfSelectedItem. Each
 * title recomputes its style from the latest selection and its own model's validity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    /// <summary>
    /// One title per tab, side by side; a tap picks the tab. The selected title is bold, and a
    /// title whose field is invalid shows in the invalid colour.
    /// </summary>
    public class TabsHeaderView : EquallyDistributedHorizontalStackView, ITabsHeaderView
    {
        private readonly List<AppCompatTextView> titles = new();
        private readonly BehaviorSubject<int> selected = new(0);

        public TabsHeaderView(Context context, IEnumerable<FieldViewModel> models, CompositeDisposable subscriptions) : base(context)
        {
            foreach (var (model, index) in models.Select((x, i) => (x, i)))
            {
                var title = new AppCompatTextView(context)
                {
                    Text = model.Title,
                    Gravity = GravityFlags.Center
                };
                title.SetMinimumHeight(40.Dp().Px);
                titles.Add(title);
                InsertItem(title, ChildCount);

                // CombineLatest waits for both sources, so a title is styled only once IsInvalid
                // has given a value; after that either change restyles it. Example: with tab 1
                // selected and tab 2 invalid, title 1 gets RequiredFieldTitle in
                // RequiredFieldTitle's colour and title 2 gets OptionalFieldTitle in
                // InvalidStateColor. Valid unselected titles also take RequiredFieldTitle's text
                // colour.
                model.IsInvalid
                    .CombineLatest(selected, (invalid, current) => (invalid, current))
                    .Subscribe(x =>
                    {
                        title.ApplyStyle((x.current == index ? FormItemStyle.RequiredFieldTitle : FormItemStyle.OptionalFieldTitle)
                            with { TextColor = x.invalid ? CaseStyles.InvalidStateColor : FormItemStyle.RequiredFieldTitle.TextColor });
                    })
                    .InScopeOf(subscriptions);

                title.ObserveClick()
                    .Subscribe(_ => SelectItem(index))
                    .InScopeOf(subscriptions);
            }
        }

        public View Self => this;

        public IObservable<int> IndexOfSelectedItem => selected;

        public void SelectItem(int index)
        {
            // Out-of-range indexes and the already selected index are ignored, so repeated calls
            // publish nothing.
            if (index >= 0 && index < titles.Count && selected.Value != index)
                selected.OnNext(index);
        }
    }
}
