/*
 * Wraps a search hit as a user who can be picked for sharing, exposing the hit's Id and showing
 * its Title as both localized and plain text.
 */
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public class UserToShareViewModel : ILocalizable
    {
        public static UserToShareViewModel Undefined { get; } = new UserToShareViewModel();

        /// <summary>
        /// This placeholder titled "N/A" stays in place for the parameterless constructor; the
        /// other constructor replaces it.
        /// </summary>
        private readonly SearchHit hit = new SearchHit {Title = "N/A"};
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

        public UserToShareViewModel(SearchHit hit)
        {
            this.hit = hit;
            // A null hit throws here while the Id is read, not later.
            logger.Debug(hit.Id);
        }

        public UserToShareViewModel() {}

        public string Id => hit.Id;

        public string ToLocalizedString() => hit.Title;

        public override string ToString() => hit.Title;
    }
}
