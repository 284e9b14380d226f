/*
 * Shows the users passed in with a parent item's link, titled by that link, and opens a user's
 * profile through navigation when ShowUser runs. Initialize must run first: until then Title and
 * Users are both null.
 */
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;

namespace Nornetix.Core.Presentation.Common
{
    /// <summary>
    /// Lists the authors (or moderators) of one item, titled after that item; tapping one opens
    /// the user's profile.
    /// </summary>
    public class AuthorsListViewModel : ViewModel, IScreen, ITitleProvider, ITrackable, IHasInitializer<AuthorsListViewModel.Params>
    {
        public class Params
        {
            public ObjectLink ParentLink { get; set; }

            public List<Data.UserBrief> Users { get; set; }
        }

        private ObjectLink _parentLink;

        public AuthorsListViewModel(INavigationService navigation)
        {
            // The command takes the tapped UserBrief and asks navigation to show the profile
            // behind its object link.
            ShowUser = new RelayCommand<Data.UserBrief>(user => navigation.ShowProfileInfo(user.AsObjectLink()), true);
        }

        public void Initialize(Params parameters)
        {
            _parentLink = parameters.ParentLink;
            Users = parameters.Users;
        }

        /// <summary>
        /// The untyped overload casts, so an argument that is not a Params throws
        /// InvalidCastException. A null gets past the cast but fails when ParentLink is read.
        /// </summary>
        public void Initialize(object parameters) => Initialize((Params)parameters);

        public string Title => _parentLink?.Title;

        public List<Data.UserBrief> Users { get; private set; }

        public ICommand ShowUser { get; }

        public Screen GetScreenInfo() => new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.AuthorsList };
    }
}
