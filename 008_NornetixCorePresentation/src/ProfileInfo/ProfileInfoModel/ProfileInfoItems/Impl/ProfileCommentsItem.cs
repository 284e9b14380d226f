/*
 * Profile item for one comment, holding the commenter's photo link and name, case number, date and
 * text, all as plain strings.
 */
namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl
{
    public class ProfileCommentsItem : ProfileItem
    {
        public string PhotoUrl { get; set; }
        public string CommentorName { get; set; }
        public string CaseNumber { get; set; }
        public string CommentDate { get; set; }
        public string CommentText { get; set; }
    }
}
