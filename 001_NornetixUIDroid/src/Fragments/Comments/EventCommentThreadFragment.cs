/*
 * Shows an event's comment thread with an event banner as the list header. For writable threads it
 * also adds a link-styled button to the input for choosing whether a post is made as an
 * announcement. The banner is installed after the base class has built its adapters and is updated
 * from the view model's Event property for as long as the view lives. The attributes register the
 * fragment for navigation to its view model type and mark its model to be kept alive.
 */
using System;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Features.Events;
using Nornetix.UI.Droid.Fragments.Person;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Fragments.Comments
{
    [NavigatableFragment(typeof(EventCommentThreadViewModel))]
    [KeepModelAlive]
    public class EventCommentThreadFragment : CommentThreadFragmentBase<EventCommentThreadViewModel>, INavigationItemHost
    {
        TopBannerView banner;
        
        public override void OnViewCreated(View view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // This must follow base.OnViewCreated, because the header adapter that SetHeader
            // writes to is created there.
            SetHeader(banner = new TopBannerView(Context));

            ViewModel.ObserveProperty(m => m.Event, true)
                .Subscribe(banner.SetEvent)
                .InScopeOf(ViewScope);
        }
        
        protected override MessageInputWithAttachmentsView CreateInputView(Android.Content.Context context)
        {
          // The extra button takes its title, visibility and click action from
          // PostAsAnnouncementSwitcher, keeps its own size and sits at the parent's right edge
          // with a 16 dp inset.
          return new MessageInputWithAttachmentsView(context, new FormWithAttachmentsView(context, new VerticalStackView(context)
          {
              Items = new View[]
              {
                  new AndroidX.AppCompat.Widget.AppCompatButton(context)
                    .ApplyStyle(ButtonStyle.Link)
                    .CustomBehaviorFor(ViewModel.PostAsAnnouncementSwitcher)
                    .With<BindTitle>()
                    .With<BindVisibility>()
                    .With<ExecuteOnClick>()
                    .Apply(Subscriptions)
                    .WithRelativeFrame(x => x
                      .WidthOfSelf()
                      .HeightOfSelf()
                      .AtRightOfParent(16.Dp())
                      ),
              }
          }, null));
        }
    }
}
