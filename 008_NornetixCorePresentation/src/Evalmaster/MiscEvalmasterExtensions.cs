using Nornetix.Core.Data.Evalmaster;
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.Core.Presentation.Evalmaster
{
    /// <summary>
    /// Display texts for an evaluation's status and its draft tag.
    /// </summary>
    public static class MiscEvalmasterExtensions
    {
        public static string GetStateMessage(this EvaluationStatus status)
        {
            switch (status)
            {
                case EvaluationStatus.InProgress:
                    return "In Progress";
                case EvaluationStatus.Submitted:
                    return Localizer.Localize("Submitted");
                default:
                    return status.ToString();
            }
        }

        /// <summary>
        /// Null for a missing tag, so the view can hide it; the date follows when the tag has one.
        /// </summary>
        public static string GetDraftTagString(this DraftResultsTag tag)
        {
            if (tag == null)
            {
                return null;
            }

            return tag.Date == null ? Localizer.Localize("Draft") : $"{Localizer.Localize("Draft")} {tag.Date:dd MMM}";
        }
    }
}
