using Nornetix.Core.Data.PassPeak;

namespace Nornetix.Core.Presentation.PassPeak
{
    public static class AccomplishmentExtensions
    {
        /// <summary>
        /// Completed over Total, from 0 to 1; null when there is nothing to accomplish.
        /// </summary>
        public static float? GetProgress(this Accomplishment accomplishment)
        {
            return accomplishment?.Total > 0 ? (float)accomplishment.Completed / accomplishment.Total : null;
        }
    }
}
