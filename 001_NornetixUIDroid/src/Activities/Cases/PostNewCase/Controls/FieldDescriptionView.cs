/*
 * Builds one horizontal row that labels a form field: a one-line title, an asterisk only when the
 * field's view model is IRequired, then the field's tip text. The constructor creates and adds the
 * children in that order. WithStyle restyles them and returns the same view so it can be chained.
 * DisplayRequired and NotDisplayRequired show or hide the asterisk when there is one. Wrapper lets
 * any managed value travel where a Java object is required.
 */
using System;
using System.Reactive.Disposables;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls
{
    /// <summary>
    /// Derives from Java.Lang.Object, so any value of T can be passed to Android APIs that accept
    /// only Java objects.
    /// </summary>
    public class Wrapper<T> : Java.Lang.Object
    {
        public T Item { get; }

        public Wrapper(T item)
        {
            Item = item;
        }
    }

    public class FieldDescriptionView : LinearLayout
    {
        private readonly FieldViewModel fieldViewModel;

        private readonly AppCompatTextView subtitle;
        private readonly AppCompatTextView title;
        private FormItemStyle style;

        /// <summary>
        /// Stays null for fields that are not IRequired, which is why every use of it checks for
        /// null.
        /// </summary>
        private readonly AppCompatTextView asterisk;

        public FieldDescriptionView(Context context, FieldViewModel fieldViewModel, CompositeDisposable subscriptions,
            string customDescription = null) : base(context)
        {
            this.fieldViewModel = fieldViewModel;
            Orientation = Orientation.Horizontal;

            SetMinimumHeight(37.Dp().Px);

            // A non-null customDescription replaces the view model's title; an empty string still
            // wins, because ?? only tests for null.
            title = new AppCompatTextView(context)
            {
                Text = customDescription ?? fieldViewModel.Title,
                TextAlignment = Android.Views.TextAlignment.ViewStart
            };
            // Together with the ellipsis below, a long title stays on one line and ends in "…"
            // instead of wrapping.
            title.SetMaxLines(1);
            title.Ellipsize = TextUtils.TruncateAt.End;
            title.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().CenterVertical());

            if (fieldViewModel.Is<IRequired>())
            {
                asterisk = new AppCompatTextView(context) {Text = "*"};
                asterisk.ApplyStyle(LabelStyle.RequiredAsterisk);
                asterisk.AddInto(
                    this, x => x.WidthOfSelf().HeightOfSelf().MarginLeft(2.Dp()).CenterVertical());
            }

            subtitle = new AppCompatTextView(context)
            {
                Text = fieldViewModel.Tip,
            };
            subtitle.AddInto(
                this, x => x.WidthOfSelf().HeightOfSelf().CenterVertical().MarginLeft(4.Dp()));
        }

        public string Title
        {
            get => title.Text;
            set => title.Text = value;
        }

        /// <summary>
        /// Read from the view model on each call, not from whether the asterisk is currently shown.
        /// </summary>
        public bool IsRequired => fieldViewModel.Is<IRequired>();

        public FieldDescriptionView WithStyle(FormItemStyle newStyle)
        {
            style = newStyle;
            title.ApplyStyle(style.Title);
            subtitle.ApplyStyle(style.Subtitle);
            // The asterisk keeps its fixed required style whatever newStyle holds.
            asterisk?.ApplyStyle(LabelStyle.RequiredAsterisk);
            return this;
        }

        public void DisplayRequired()
        {
            if (asterisk != null)
            {
                asterisk.Visibility = ViewStates.Visible;
            }
        }

        public void NotDisplayRequired()
        {
            if (asterisk != null)
            {
                // Gone also frees the asterisk's space, so the subtitle moves left; Invisible
                // would keep the gap.
                asterisk.Visibility = ViewStates.Gone;
            }
        }
    }
}
