/*
 * Redirect target for a poll link. It looks up the poll's parent object and, once the screen is
 * active, opens it as a case together with the poll link. Initialize must supply the link before
 * the redirect runs, and its Id must parse as an Int32. A NotFoundException or a parent that is
 * not a case shows a message whose dismissal navigates back; other exceptions propagate out of
 * ExecuteRedirect.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Polls;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Topics
{
    public class PollRedirectViewModel: RedirectViewModel, IHasInitializer<ObjectLink>
    {
        private INavigationService navigation;
        private IAlertPresenter alerts;
        private readonly IApiService api;
        private ObjectLink link;
        
        public PollRedirectViewModel(INavigationService navigation, IAlertPresenter alerts, IApiService api)
        {
            this.navigation = navigation;
            this.alerts = alerts;
            this.api = api;
        }

        public void Initialize(ObjectLink parameters)
        {
            this.link = parameters;
        }
        
        protected override async Task ExecuteRedirect(CancellationToken token)
        {
            // Stays empty until the parent lookup succeeds; a failed lookup returns before the
            // navigation step below.
            var iD = ObjectId.Empty; 
            try
            {
                // Int32.Parse throws before any request when the id is not numeric, and only
                // NotFoundException is caught here.
                var data = await api.Polls.GetParent(Tenant.Current.Id,Int32.Parse(link.Id), CancellationToken.None);
                iD = data;
            }
            catch (NotFoundException)
            {
                // After "Poll not found" the code returns without reaching the navigation step
                // below.
                WhenBecomeActive(() => alerts.ShowMessage("Poll not found", navigation.Back), true);
                return;
            }

            WhenBecomeActive(()  =>
                {
                    // Only Case parents are handled: the case opens with the parent's ItemGuid as
                    // its link and the original poll link passed along.
                    if (iD.ItemType == ItemType.Case)
                        navigation.Navigate<CaseViewModel>(new CaseViewModel.Parameters
                            {
                                Link = new ObjectLink(iD.ItemGuid.ToString()),
                                PollLink = link
                            },
                            NavOptions.ImmediatePut());
                    else
                        alerts.ShowMessage("Not supported", navigation.Back);
                }
                ,true);
        }
    }
}
