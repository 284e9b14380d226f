/*
 * Lays out a row with a 125 dp cropped image on the left, a 42 dp nested DetailsBoxView on the
 * right, and a styled title filling the space between. A 1 dp separator line runs along the
 * bottom. The constructor sets the image and title but leaves the nested box empty. ReadDataFrom
 * fills all three, and it is also what DetailsBoxView calls when it reuses this view for new data.
 */
using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.WideViewControl;

public class ImageWithTitleAndBoxView : RelativeLayout
{
    /// <summary>
    /// Nested box on the right. It is filled only through ReadDataFrom, with the area's Box model.
    /// </summary>
    private readonly DetailsBoxView box;
    private readonly AppCompatImageView image;
    private readonly AppCompatTextView title;

    public ImageWithTitleAndBoxView(Context context, IImageWithTitleAndBoxAreaViewModel data, WideViewStyle style) : base(context)
    {
        var content = new RelativeLayout(context);
        content.AddInto(this, x => x
                .WidthOfParent()
                .HeightOfParent());

        this.image = new AppCompatImageView(context);
        this.image.SetScaleType(ImageView.ScaleType.CenterCrop);
        this.image.SetImageBitmapFromUrlOrDefault(data.ImageUrl);
        this.image.AddInto(content, x => x
                .Width(125.Dp())
                .HeightOfParent());

        this.box = new DetailsBoxView(context, style);
        this.box.AddInto(content, x => x
                .Width(42.Dp())
                .HeightOfParent()
                .AtRightOfParent());

        // The background view has the same constraints as the title and is added before it, so it
        // sits directly behind the text. It ends 4 dp before the box.
        var background = new View(context);
        background.ApplyStyle(style);
        background.AddInto(content, x => x
                .Width(0.Dp())
                .HeightOfParent()
                .LeftToRightOf(this.image)
                .RightToLeftOf(this.box, 4.Dp()));

        // Width 0 with both side anchors stretches the title between image and box. The text is
        // capped at three lines, with 12 dp padding on each side.
        this.title = new AppCompatTextView(context);
        this.title.ApplyStyle(style.Main);
        this.title.SetMaxLines(3);
        this.title.Gravity = GravityFlags.Start | GravityFlags.CenterVertical;
        this.title.Text = data.Title;
        this.title.SetPadding(
            12.Dp().Px,
            0.Dp().Px,
            12.Dp().Px,
            0.Dp().Px);
        this.title.AddInto(content, x => x
                .Width(0.Dp())
                .HeightOfParent()
                .LeftToRightOf(this.image)
                .RightToLeftOf(this.box, 4.Dp()));

        // A 1 dp strip along the bottom, from the left edge to the title's right edge, so it stops
        // short of the box column. Its one child is laid out by weight out of a sum of 4.
        var separatorRow = new LinearLayout(context);
        separatorRow.WeightSum = 4f;
        separatorRow.AddInto(content, x => x
                .Width(0.Dp())
                .Height(1.Dp())
                .AtBottomOfParent()
                .AtLeftOfParent()
                .RightToRightOf(this.title));

        var separator = new View(context);
        separator.ApplyStyle(ViewStyle.Separator);
        separator.AddInto(separatorRow, x => x
                .Width(0.Dp())
                .Height(1.Dp()));
    }


    /// <summary>
    /// Reloads the image from the URL, replaces the title text and rebinds the nested box with the
    /// given subscriptions.
    /// </summary>
    public void ReadDataFrom(IImageWithTitleAndBoxAreaViewModel data, CompositeDisposable subscriptions)
    {
        this.image.SetImageBitmapFromUrlOrDefault(data.ImageUrl);
        this.title.Text = data.Title;
        this.box.ReadDataFrom(data.Box, subscriptions);
    }
}
