/*
 * Page and widget locations where a tracked target can appear. The members have implicit numbers
 * counted from 0 in declaration order, so inserting or reordering a member shifts the numeric
 * value of every member after it.
 */
namespace Nornetix.Core.Data.Analytics
{
    public enum TargetLocationTypeEnum
    {
        Tower,
        ContentHeader,
        UserInTower,
        HomepageLeaders,
        PointSystemLeaderboard,
        HomepageCase,
        Comment,
        Dashboard,
        UserTooltip,
        EventSearch,
        EventPage,
        SponsorPage,
        UserProfilePage,
        CasePresentationMode,
        VoteResults,
        CaseCard,
        PassGroupPage,
        FlashCardPage,
        MessagingSystem,
        SponsorsList,
        PodcastPage,
        VideoPage,
        CasePage,
        SponsorDetailsCompanyRepresentativeList,
        CourseChair,
    }
}
