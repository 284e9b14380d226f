/*
 * Supplies four fixed sample badges through the same IBadgesViewModel contract as the real view
 * model, so badge views can be shown without a user profile. The samples cover every badge
 * category, including NotSet with an empty title; only the Learning sample displays a subtitle.
 */
using Nornetix.Core.Data.Users;

namespace Nornetix.Core.Presentation.Account.Badges
{
    /// <summary>
    /// It is not real view model, but rather test object
    /// </summary>
    public class BadgesViewModelForTests : IBadgesViewModel
    {
        /// <summary>
        /// Items has only a getter, and the array is built once per instance.
        /// </summary>
        public IEnumerable<BadgeViewModel> Items { get; } = new BadgeViewModel[]
        {
            new ()
            {
                // ToUpper turns "learn" into "LEARN", the same title BadgesViewModel gives a
                // Learning badge.
                Category        = BadgeType.Learning,
                Title           = "learn".ToUpper(),
                DisplaySubtitle = true,
                Subtitle        = "TOP 5%",
                Position        = "12",
                Description     = "some description"
            },
            new()
            {
                Category        = BadgeType.NotSet,
                Title           = "",
                Position        = "12",
                Description     = "some description"
            },
            new ()
            {
                Category        = BadgeType.PatientCare,
                Title           = "care".ToUpper(),
                Position        = "12",
                Description     = "some description"
            },
            new ()
            {
                Category        = BadgeType.Teaching,
                Title           = "share".ToUpper(),
                Position        = "12",
                Description     = "some description"
            }
        };
    }
}
