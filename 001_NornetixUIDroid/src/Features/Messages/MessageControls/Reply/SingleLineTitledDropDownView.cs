/*
 * Lays out a one-row labelled picker, with a title pinned at the left and a DropDownFieldView
 * filling the space to its right. The constructor builds both children and applies the
 * MessageSortByDropdown style by default. BindWith then sets the title text once and hands the
 * view model, subscriptions and FragmentManager to the dropdown.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Reply
{
    public class SingleLineTitledDropDownView : RelativeLayout
    {
        private readonly AppCompatTextView title;
        private readonly DropDownFieldView dropDown;

        public SingleLineTitledDropDownView(Context context) : base(context)
        {
            title = new AppCompatTextView(context);
            title.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().CenterVertical().AtLeftOfParent(16.Dp()));
            
            dropDown = new DropDownFieldView(context, FormItemStyle.MessageSortByDropdown.Input, Nornetix.Core.Presentation.Common.Styles.Alignment.RightVertical);
            // Added after title because LeftToRightOf(title) anchors to it. IgnoreWidth combined
            // with left and right anchors lets the dropdown stretch from the title to the parent's
            // right edge.
            dropDown.AddInto(this, x => x.IgnoreWidth().HeightOfSelf().LeftToRightOf(title).AtRightOfParent());

            ApplyStyle(FormItemStyle.MessageSortByDropdown);
        }

        /// <summary>
        /// The attributes are ignored, so values set in XML have no effect on this view.
        /// </summary>
        public SingleLineTitledDropDownView(Context context, IAttributeSet attrs) : this(context) { }

        public SingleLineTitledDropDownView ApplyStyle(FormItemStyle<LabelWithPlaceholderStyle> customStyle)
        {
            title.ApplyStyle(customStyle.Title);
            dropDown.SetStyle(customStyle.Input);
            // The Input style also goes to the container itself, not only to the dropdown.
            this.ApplyStyle(customStyle.Input);
            
            return this;
        }

        public SingleLineTitledDropDownView BindWith<T>(SelectFieldViewModel<T> viewModel,
            System.Reactive.Disposables.CompositeDisposable subscriptions, FragmentManager fragmentManager)
        {
            // The title is copied once and not observed, so later changes to viewModel.Title do
            // not update the label.
            title.Text = viewModel.Title;
            dropDown.BindWith(viewModel, subscriptions, fragmentManager);
            return this;
        }
    }
}
