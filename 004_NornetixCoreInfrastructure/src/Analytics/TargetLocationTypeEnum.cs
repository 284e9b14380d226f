/*
 * Names a fixed set of location codes, numbered 0 through 22 with none skipped, within the
 * analytics namespace.
 */
namespace Nornetix.Core.Infrastructure.Analytics;

public enum TargetLocationTypeEnum
{
    /// <summary>
    /// Because Tower is 0, an unassigned field or default(TargetLocationTypeEnum) reads as Tower.
    /// </summary>
    Tower = 0,                             
    ContentHeader = 1,                             
    UserInTower = 2,                             
    HomepageLeaders = 3,                             
    PointSystemLeaderboard = 4,                             
    HomepageCase = 5,                             
    Comment = 6,                             
    Dashboard = 7,                             
    UserTooltip = 8,                             
    EventSearch = 9,                             
    EventPage = 10,                             
    SponsorPage = 11,                             
    UserProfilePage = 12,                             
    CasePresentationMode = 13,                             
    VoteResults = 14,                             
    CaseCard = 15,                             
    PassGroupPage = 16,                             
    FlashCardPage = 17,                             
    MessagingSystem = 18,                             
    SponsorsList = 19,                             
    PodcastPage = 20,                             
    VideoPage = 21,                             
    /// <summary>
    /// Each number is written out, so stored codes keep their meaning if members are reordered; a
    /// new member can take 23 to keep the run unbroken.
    /// </summary>
    CasePage = 22,                                 
}
