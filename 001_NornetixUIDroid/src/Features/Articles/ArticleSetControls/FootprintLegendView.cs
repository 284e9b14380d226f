/*
 * A frame whose only child is the footprint_legend_view layout, inflated without a parent and
 * added with layout parameters from WidthOfParent and HeightOfSelf.
 */
using Android.Content;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;

namespace Nornetix.UI.Droid.Features.Articles.ArticleSetControls
{
    public class FootprintLegendView : Android.Widget.FrameLayout
    {
        public FootprintLegendView(Context context) : base(context) 
        {
            Android.Views.View.Inflate(base.Context, Resource.Layout.footprint_legend_view, null)
                .AddInto(this,
                lp =>
                    lp
                        .WidthOfParent()
                        .HeightOfSelf());
        }
    }
}
