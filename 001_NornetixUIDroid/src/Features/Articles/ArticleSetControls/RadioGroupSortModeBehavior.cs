/*
 * Fills a RadioGroup with one text-only radio button per sort mode of an ArticleSetViewModel and
 * keeps the view model's SortModeIndex in step with the user's choice. Buttons are added in
 * SortModes order, so a button's index in the group is its sort mode's index. The initial check is
 * applied before the checked-change subscription, and that subscription is owned by the given
 * CompositeDisposable.
 */
using System;
using System.Reactive.Disposables;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Framework.Drawables;

namespace Nornetix.UI.Droid.Features.Articles.ArticleSetControls
{
    public class RadioGroupSortModeBehavior : IBehavior<ArticleSetViewModel, RadioGroup>
    {
        public void Apply(ArticleSetViewModel viewModel, RadioGroup view, CompositeDisposable subscriptions)
        {
            // Dividers go only between buttons, 12 dp of space each, so no gap appears at either
            // end.
            view.ShowDividers = Android.Widget.ShowDividers.Middle;
            view.SetDividerDrawable(SpaceDrawable.Vertical(ContextExtensions.GetPx(view.Context, 12)));

            var sortModes = viewModel.SortModes;
            foreach (var sortMode in sortModes)
            {
                var typeface = AndroidX.Core.Content.Resources.ResourcesCompat.GetFont(view.Context, Resource.Font.roboto);

                var stateListDrawable = new StateListDrawable();
                // Only the checked state gets a filled background; since no other state is listed,
                // unchecked buttons have none.
                stateListDrawable.AddState(new[] { Android.Resource.Attribute.StateChecked },
                        new ColorDrawable("#E3ECFD".HexAsColor()));

                var radio = new RadioButton(view.Context)
                {
                    Text = sortMode,
                    Gravity = GravityFlags.Center,
                };
                // An empty StateListDrawable replaces the radio circle, leaving only the text and
                // background.
                radio.SetButtonDrawable(new StateListDrawable());
                radio.Background = stateListDrawable;
                radio.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
                radio.SetTextColor("#333333".HexAsColor());
                radio.SetTypeface(typeface, TypefaceStyle.Normal);
                radio.SetPadding(ContextExtensions.GetPx(view.Context, 8), 0, ContextExtensions.GetPx(view.Context, 8), 0);
                view.AddView(radio, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
            }

            // Done before subscribing, so applying the initial selection does not feed back into
            // SortModeIndex.
            view.CheckButtonAt(viewModel.SortModeIndex);

            view.ObserveCheckedChanged()
                .Subscribe(evt => viewModel.SortModeIndex = view.GetCheckedButtonIndex())
                .InScopeOf(subscriptions);
        }
    }
}
