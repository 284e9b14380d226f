using Nornetix.Core.Data.Users;

namespace Nornetix.Core.Presentation.Account.Badges
{
    /// <summary>
    /// As a record, two items are equal when all six properties match. Unset items default to the
    /// Learn category and empty strings.
    /// </summary>
    public record BadgeViewModel
    {
        /// <summary>
        /// Possible values: Learn, Share, Care
        /// </summary>
        public BadgeType Category { get; set; } = BadgeType.Learning;

        /// <summary>
        /// 2nd place
        /// </summary>
        public string Position { get; set; } = string.Empty;

        /// <summary>
        /// in Ukraine last month
        /// </summary>
        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// LEARN, SHARE, CARE
        /// </summary>
        public string Title { get; set; } = string.Empty;

        /// <summary>
        /// Display <see cref="Subtitle"/> label or not
        /// </summary>
        public bool DisplaySubtitle { get; set; }

        /// <summary>
        /// Top 1%, "TIE WINNERS"
        /// </summary>
        public string Subtitle { get; set; } = string.Empty;
    }
}
