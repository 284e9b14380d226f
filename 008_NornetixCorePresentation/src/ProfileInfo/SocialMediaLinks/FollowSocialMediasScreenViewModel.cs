/*
 * Shows a user's social media accounts as a list of rows, each with a Follow button that opens the
 * account's link through ILinkNavigation. Initialize is called with the UserInfo directly or as an
 * object and turns every link record into a Link row; a null link list gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Users;
using Nornetix.Core.DataContracts.Common;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Infrastructure.Analytics;

namespace Nornetix.Core.Presentation.ProfileInfo.SocialMediaLinks;

public class FollowSocialMediasScreenViewModel : ViewModel, IScreen, IHasInitializer<UserInfo>, IModalViewModel, ITitleProvider
{
    private readonly ILinkNavigation linkNavigation;

    public IEnumerable<Link> Links { get; set; } = [];

    public FollowSocialMediasScreenViewModel(ILinkNavigation linkNavigation)
    {
        this.linkNavigation = linkNavigation;
    }
    
    public void Initialize(UserInfo parameters)
    {
        Links = parameters.UserProfileInfo.SocialMediaLinks.SelfOrEmpty().Select(x => new Link(x, linkNavigation)).ToArray();
    }

    public void Initialize(object parameters) => Initialize(parameters.CastTo<UserInfo>());

    public Nornetix.Core.Presentation.Settings.IModalHandle? ModalHandle { get; set; }

    #region ITitleProvider

    public string Title => "Social Media";

    #endregion

    public class Link
    {
        public Link(SocialMediaLinkInfo info, ILinkNavigation linkNavigation)
        {
            // Type is a direct cast of the numeric id, and Title is built from that same id.
            Type = (SocialMediaType) info.SocialMediaTypeId;
            Title = new SocialMediaTitle(info.SocialMediaTypeId).ToString();
            UserName = info.Username;

            // Each optional value sets its Display flag only when it is present; otherwise the
            // count stays 0 and the flag stays false, so a given count of zero is still shown.
            if (info.Followers.HasValue)
            {
                DisplayFollowers = true;
                Followers = info.Followers.Value;
            }

            if (info.Comments.HasValue)
            {
                DisplayComments = true;
                CommentsOnQuatavia = info.Comments.Value;
            }

            // A null, empty or whitespace-only real name counts as absent and leaves RealUserName
            // empty.
            if (!info.RealUsername.IsNullOrWhiteSpaceString())
            {
                DisplayRealUserName = true;
                RealUserName = info.RealUsername;
            }

            // The lambda captures this record's Link, so each row's button opens its own address.
            Follow = new TextButtonViewModel("Follow", action: () => linkNavigation.OpenLink(info.Link));
        }
        
        public SocialMediaType Type { get; set; }

        public string Title { get; set; }

        public string UserName { get; set; }

        public string RealUserName { get; set; } = string.Empty;

        public int Followers { get; set; }

        public int CommentsOnQuatavia { get; set; }

        public bool DisplayFollowers { get; set; }

        public bool DisplayComments { get; set; }

        public bool DisplayRealUserName { get; set; }

        public TextButtonViewModel Follow { get; set; }
    }
}
