/*
 * Shows one child view chosen by the kind of area view model it is given, inside a frame whose
 * background follows that model. ReadDataFrom is the single entry point and can be called again
 * with new data. For header and image-with-title models, a child of the matching type is kept and
 * rebound in place. Other models always get a fresh child, and null clears the frame. Child views
 * that contain their own DetailsBoxView call back into this class, so these boxes nest.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.MyCaseLogViewModels;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.WideViewControl;

public class DetailsBoxView : FrameLayout
{
    /// <summary>
    /// Style bundle handed down to every child built here; nested children get either the whole
    /// bundle or one part of it.
    /// </summary>
    private readonly WideViewStyle wideViewStyle;
    /// <summary>
    /// The child now shown. It is null only while the frame has no children, and it is tested
    /// before RemoveAllViews so the frame is cleared only when something is there.
    /// </summary>
    private View? current;

    public DetailsBoxView(Context context, WideViewStyle wideViewStyle) : base(context)
    {
        this.wideViewStyle = wideViewStyle;
        this.Background = new ColorDrawable(Android.Graphics.Color.Transparent);
    }

    /// <summary>
    /// Returns itself so it can be chained. Subscriptions made by new children are added to the
    /// given composite, so disposing it ends their bindings.
    /// </summary>
    public DetailsBoxView ReadDataFrom(IAreaViewModel? vm, CompositeDisposable subscriptions)
    {
        // Null empties the frame and makes it transparent, whatever was shown before.
        if (vm == null)
        {
            if (this.current != null)
            {
                this.RemoveAllViews();
                this.current = null;
            }
            this.Background = new ColorDrawable(Android.Graphics.Color.Transparent);
        }
        else {
            switch (vm) 
            {
                // Sorting boxes are never reused: any existing child is dropped and a new
                // SortingBoxView subscribes again into the given composite.
                case ISortingBoxViewModel sorting: {
                        if (this.current != null)
                            this.RemoveAllViews();
                        this.current = new SortingBoxView(this.Context!, sorting, this.wideViewStyle.SortingBox, subscriptions)
                            .AddInto(this, x => x.WidthOfParent().HeightOfParent());
                    }
                    break;
                case IMainPageHeaderViewModel mainHeader: 
                    if (this.current != null)
                    {
                        // Same type already shown: rebind it and break out of the switch, so no
                        // new view is built. The background step below still runs.
                        if (this.current is MainPageHeaderView header)
                        {
                            header.ReadDataFrom(mainHeader, subscriptions);
                            break;
                        }
                        else
                            this.RemoveAllViews();
                    }
                    // Make runs ReadDataFrom right after construction, because the header's
                    // constructor only builds its layout and fills no data.
                    this.current = new MainPageHeaderView(this.Context!, this.wideViewStyle)
                        .Make(x => x.ReadDataFrom(mainHeader, subscriptions))
                        .AddInto(this, x => x.WidthOfParent().HeightOfParent());
                    break;
                case IDotBoxViewModel dot: {
                        if (this.current != null)
                            this.RemoveAllViews();
                        this.current = new DotBoxView(this.Context!, dot)
                            .AddInto(this, x => x.WidthOfParent().HeightOfParent());
                    }
                    break;
                case IImageWithTitleAndBoxAreaViewModel imageTitleBox: 
                    if (this.current != null)
                    {
                        // Rebinds in place, as for the header case, which keeps the existing
                        // image, title and nested box views.
                        if (this.current is ImageWithTitleAndBoxView view)
                        {
                            view.ReadDataFrom(imageTitleBox, subscriptions);
                            break;
                        }
                        else
                            this.RemoveAllViews();
                    }
                    this.current = new ImageWithTitleAndBoxView(this.Context!, imageTitleBox, this.wideViewStyle)
                        .Make(x => x.ReadDataFrom(imageTitleBox, subscriptions))
                        .AddInto(this, x => x.WidthOfParent().HeightOfParent());
                    break;
                case ITitleWithContentBoxViewModel title: 
                    if (this.current != null)
                        this.RemoveAllViews();
                    this.current = new CategorizedDetailsBoxView(this.Context!, title, this.wideViewStyle.TitleWithText)
                        .AddInto(this, x => x.WidthOfParent().HeightOfParent());
                    break;
            }
            // Only box view models set a colour. For any other model, the background set by the
            // last call stays as it was. A model type that matches no case leaves the current
            // child untouched and still gets here.
            if (vm is IBoxViewModel boxVM)
                this.Background = new ColorDrawable(boxVM.Color.AndroidColor());
        }
        return this;
    }

}
