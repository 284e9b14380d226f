/*
 * Shows a logo and a title side by side. The logo is a fixed 128 by 64 dp image at the left edge.
 * The multiline title takes the space between the logo and a 16 dp right margin, and both are
 * centred vertically with 16 dp of padding above and below. BehaviorFor binds the logo to the view
 * model's PassLogo through UrlAsImage and the title to PassTitle through BindTitle. All of those
 * subscriptions go into the scope of the behavior set.
 */
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.Styles;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.Controls
{
    public class PassTitleView : RelativeLayout
    {
        private readonly AppCompatImageView logo;
        private readonly AppCompatTextView title;

        public PassTitleView(Context? context = null)
            : base(context.SelfOrCurrent())
        {
            // Automation ids for this view and its title let UI tests find them.
            this.SetAutomationId("pass_title");
            new AppCompatImageView(Context)
                .As(out logo)
                .Make(x => x.SetScaleType(ImageView.ScaleType.FitCenter))
                .AddInto(this, x => x.Width(128.Dp())
                    .Height(64.Dp())
                    .AtLeftOfParent()
                    .CenterVertical());

            // The logo must already be created and assigned, since the title's position is set
            // relative to it with a 16 dp gap.
            new AppCompatTextView(Context)
                .As(out title)
                .SetAutomationId("title")
                .ApplyStyle(SymeraAnalyticsStyle.Default.PassTitle)
                .Multiline()
                .AddInto(this, x => x.IgnoreWidth()
                    .HeightOfSelf()
                    .LeftToRightOf(logo, 16.Dp())
                    .AtRightOfParent(16.Dp())
                    .CenterVertical());

            // SetPadding takes pixels, so the 16 dp values are converted with Px.
            SetPadding(0, 16.Dp().Px, 0, 16.Dp().Px);
        }

        /// <summary>
        /// Generic over the view model type, so any IPassTitleViewModel implementation binds
        /// without a cast.
        /// </summary>
        public BehaviorSet<T, PassTitleView> BehaviorFor<T>(T viewModel)
            where T : IPassTitleViewModel
        {
            return new BehaviorSet<T, PassTitleView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    v.logo.Behavior(vm.PassLogo, s, new UrlAsImage());
                    v.title.Behavior(vm.PassTitle, s, new BindTitle());
                });
        }
    }
}
