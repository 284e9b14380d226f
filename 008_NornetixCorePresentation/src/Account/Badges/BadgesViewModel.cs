/*
 * Builds the badge display list from a user's profile badges. The public constructor takes the
 * badge list from the profile and passes it to a private constructor. That constructor maps each
 * badge to a BadgeViewModel: the badge type picks the upper-case title, the rank becomes a
 * "#"-prefixed position, and the country plus the period text form the description.
 */
using Nornetix.Core.Data.Users;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Account.Badges
{
    public class BadgesViewModel : IBadgesViewModel
    {
        public BadgesViewModel(UserInfo profile) : this( profile.UserProfileInfo.Badges )
        { }

        BadgesViewModel(List<UserBadge> badges)
        {
            // A null or empty list gives an empty Items sequence, never null.
            if (badges == null || !badges.Any())
            {
                Items = Array.Empty<BadgeViewModel>();
                return;
            }

            var items = new List<BadgeViewModel>();

            foreach (var badge in badges)
                items.Add(new BadgeViewModel
                {
                    Category = badge.BadgeType,
                    Title = badge.BadgeType switch
                    {
                        BadgeType.NotSet  => string.Empty,
                        BadgeType.Learning => "LEARN",
                        BadgeType.Teaching => "SHARE",
                        BadgeType.PatientCare => "CARE",
                        _                 => string.Empty
                    },
                    Position    = $"#{badge.Rank}",
                    Description = $"in {badge.Country} {PeriodToString(badge.Period)}"
                }.Make(vm =>
                {
                    // A subtitle is set only when both conditions hold; otherwise DisplaySubtitle
                    // stays false and Subtitle stays empty. For example, rank 2 in Ukraine for
                    // LastMonth gives Position "#2" and Description "in Ukraine Last Month".
                    if (badge.IsBadgeRanking && badge.SpecialValue != BadgeSpecialValue.None)
                    {
                        vm.DisplaySubtitle = true;
                        vm.Subtitle        = new BadgeSpecialValueTitle(badge.SpecialValue).ToString();
                    }
                }));

            Items = items;

            // An unlisted period maps to an empty string, so the description then ends in a space
            // after the country.
            static string PeriodToString(ContributionPeriod timePeriod) => timePeriod switch
            {
                ContributionPeriod.Yesterday   => "Yesterday",
                ContributionPeriod.LastWeek    => "Last Week",
                ContributionPeriod.LastMonth   => "Last Month",
                ContributionPeriod.LastQuarter => "Last Quarter",
                ContributionPeriod.Last12Month => "Last Year",
                ContributionPeriod.Last3Years  => "Last 3 Years",
                ContributionPeriod.AllTime     => "All Time",
                _                              => string.Empty
            };
        }

        public IEnumerable<BadgeViewModel> Items { get; set; }
    }
}
