/*
 * Specializes the comments popup for a case: it refuses to start unless hosted by a
 * CaseDetailsFragment, then builds a header from that parent's view model. The header binds the
 * parent's comment filter to a dropdown through this popup's subscriptions and child fragment
 * manager.
 */
using Android.OS;
using Android.Views;
using System;
using Android.Widget;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Reply;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Cases;
using Nornetix.UI.Droid.Features.Messages.MessageControls;
using Nornetix.UI.Droid.Features.Cases;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Features.Comments
{
    [KeepModelAlive]
    public class CaseCommentsPopupFragment : CommentsPopupFragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            // The host check runs before base.OnCreate, so a wrong host fails before any base
            // setup happens.
            if (!(ParentFragment is CaseDetailsFragment))
            {
                throw new InvalidOperationException($"This comment popup is designed to work in context of case, but currently it is attached into '{ParentFragment.GetType().Name}'.");
            }

            base.OnCreate(savedInstanceState);
        }

        public override (View header, Func<Activities.Cases.PostNewCase.LayoutParameters.RelativeLayoutParameters.IRelativeLayoutWidth, Activities.Cases.PostNewCase.LayoutParameters.RelativeLayoutParameters> parameters) CreateHeader()
        {
            // This cast relies on the host check in OnCreate having already passed.
            var viewModel = ParentFragment.CastTo<CaseDetailsFragment>().ViewModel;

            var container = new VerticalStackView(Context);

            // The dropdown comes first and the separator below it, in stacking order.
            container.Items = new View[]
            {
                new SingleLineTitledDropDownView(Context)
                    .ApplyStyle(FormItemStyle.CommentFilteringDropdown)
                    .BindWith(viewModel.CommentsFilter, Subscriptions, ChildFragmentManager),

                new SeparatorView(Context, new ViewStyle { BackgroundColor = ViewStyle.ControlBox.BorderColor.Value })
            };

            // The header spans the parent's width, and its height follows its own content.
            return (container, x => x.WidthOfParent().HeightOfSelf());
        }
    }
}
