/*
 * Lays a resident out in one row: a 40dp avatar cropped to fill, the name, TCL and focus stacked
 * in the middle, and a send-message button centred vertically at the right. The constructor builds
 * the cells and applies ResidentInfoStyle.Default. A caller's ApplyStyle then restyles the text
 * and button, but not the avatar. BehaviorFor copies the view model's plain values once and binds
 * only the button to an observable command.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.Controls
{
    /// <summary>
    /// A resident in one row: the avatar, then the name, TCL and focus under each other, then a
    /// button sending the resident a message.
    /// </summary>
    public class ResidentInfoView : RowLayoutView, IBindable<ResidentInfoView, ResidentInfoViewModel>
    {
        private readonly AppCompatImageView avatar;
        private readonly AppCompatTextView name;
        private readonly AppCompatTextView tcl;
        private readonly AppCompatTextView focus;
        private readonly SendMessageButtonView send;

        public ResidentInfoView(Context? context = null) : base(context.SelfOrCurrent())
        {
            this.SetAutomationId("resident_info");
            Spacing = 8;

            Items = new Cells()
                .Left(new AppCompatImageView(Context)
                        .As(out avatar)
                        .Make(x => x.SetScaleType(ImageView.ScaleType.CenterCrop)),
                    x => x.Width(40.Dp()).Height(40.Dp()).CenterVertical())
                .Center(new VerticalStackView(Context)
                {
                    Items = new View[]
                    {
                        new AppCompatTextView(Context).As(out name).SetAutomationId("name"),
                        new AppCompatTextView(Context).As(out tcl).SetAutomationId("tcl"),
                        new AppCompatTextView(Context).As(out focus).SetAutomationId("focus")
                    }
                })
                .RightCenterVertical(new SendMessageButtonView(Context)
                    .As(out send)
                    .SetAutomationId("send_message"));

            // The default style is applied at construction, so a view used without its own
            // ApplyStyle call is still styled.
            ApplyStyle(ResidentInfoStyle.Default);
        }

        public ResidentInfoView ApplyStyle(ResidentInfoStyle style)
        {
            name.ApplyStyle(style.Name);
            tcl.ApplyStyle(style.Tcl);
            focus.ApplyStyle(style.Focus);
            send.ApplyStyle(style.Send);
            return this;
        }

        public BehaviorSet<ResidentInfoViewModel, ResidentInfoView> BehaviorFor(ResidentInfoViewModel viewModel) =>
            new BehaviorSet<ResidentInfoViewModel, ResidentInfoView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    // Avatar, name, TCL and focus are set once when binding; they are not observed
                    // for later changes.
                    v.avatar.DisplayUserAvatar(vm.Avatar);
                    v.name.Text = vm.Name;
                    v.tcl.Text = vm.Tcl;
                    v.focus.Text = vm.Focus;
                    // Only the send button binds into scope s, so it is the only part unbound when
                    // the behavior is disposed.
                    v.send.BehaviorFor(vm.SendMessage).Apply(s);
                });
    }
}
