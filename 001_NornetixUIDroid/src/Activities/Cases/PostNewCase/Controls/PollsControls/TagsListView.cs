/*
 * Shows a horizontal row of tag chips, each labelled with the localized text of an ILocalizable.
 * Every tag built by the base class's BindWith shares the optional label style passed in at
 * construction.
 */
using Android.Content;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;
using System.Reactive.Disposables;
using AView = Android.Views.View;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls
{
    public class TagsListView : HorizontalStackView
    {
        /// <summary>
        /// Optional style given to every TagView this list creates; when null, each tag falls back
        /// to LabelStyle.TagDark.
        /// </summary>
        private readonly LabelStyle customStyle;

        public TagsListView(Context context, LabelStyle customStyle = null) : base(context)
        {
            // Spacing of 8 dp is set on the stack before any binding.
            Spacing = 8.Dp();
            this.customStyle = customStyle;
        }

        public TagsListView BindWith(IReactiveEnumerable<ILocalizable> viewModel, CompositeDisposable subscriptions)
        {
            // The base BindWith gets a factory that turns a view-model and its subscriptions into
            // a TagView with this list's style. Its result is cast back so callers can keep
            // chaining on TagsListView.
            return this.BindWith(
                (vm, s) => new TagView(Context, vm, s, customStyle),
                viewModel,
                subscriptions
            ).CastTo<TagsListView>();
        }

        // Inner class

        public class TagView : Android.Widget.FrameLayout
        {
            public TagView(Context context, ILocalizable vm, CompositeDisposable subscriptions, LabelStyle customStyle = null) : base(context)
            {
                var style = customStyle ?? LabelStyle.TagDark;
                this.ApplyStyle(style);

                var contentView = new AndroidX.AppCompat.Widget.AppCompatTextView(context);
                contentView.ApplyStyle(style);
                contentView.Text = vm.ToLocalizedString();

                // The text keeps its own width and a fixed 16 dp height, with 16 dp of margin on
                // each side inside the frame.
                contentView.AddInto(this, x =>
                    x
                        .WidthOfSelf()
                        .Height(16.Dp())
                        .HorizontalMargin(16.Dp())
                );
            }
        }
    }
}
