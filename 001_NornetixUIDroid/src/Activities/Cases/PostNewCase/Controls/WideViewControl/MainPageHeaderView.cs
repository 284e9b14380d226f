/*
 * Splits a header into three columns: a 100 dp blank view on the left, an 80 dp nested box on the
 * right, and a nested title box between them with 16 dp gaps on each side. Both nested parts are
 * DetailsBoxView instances. ReadDataFrom fills them from the first two entries of the view model's
 * Areas.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;
using System.Linq;
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Cases.PostNewCase.MyCaseLogViewModels;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.WideViewControl;

public class MainPageHeaderView : RelativeLayout
{
    private readonly DetailsBoxView title;
    private readonly DetailsBoxView box;

    /// <summary>
    /// Builds only the layout. Content arrives through ReadDataFrom, which DetailsBoxView calls
    /// right after construction and again whenever it reuses the view.
    /// </summary>
    public MainPageHeaderView(Context context, WideViewStyle style) : base(context)
    {
        var image = new View(context);
        image.AddInto(this, x => x
                .Width(100.Dp())
                .HeightOfParent()
                .AtLeftOfParent());
        this.box = new DetailsBoxView(context, style)
            .AddInto(this, x => x
                .Width(80.Dp())
                .HeightOfParent()
                .AtRightOfParent());
        this.title = new DetailsBoxView(context, style)
            .AddInto(this, x => x
                .WidthOfSelf()
                .HeightOfParent()
                .RightToLeftOf(this.box, 16.Dp())
                .LeftToRightOf(image, 16.Dp()));
    }

    /// <summary>
    /// Areas must hold at least two entries, or ElementAt throws. Entry 0 goes to the title column
    /// and entry 1 to the right box. Any further entries are ignored.
    /// </summary>
    public void ReadDataFrom(IMainPageHeaderViewModel vm, CompositeDisposable subscriptions)
    {
        this.title.ReadDataFrom(vm.Areas.ElementAt(0), subscriptions);
        this.box.ReadDataFrom(vm.Areas.ElementAt(1), subscriptions);
    }
}
