/*
 * Holds two flags, Available and Preview, with shared NA and WithPreview instances and a Default
 * factory. The setters are internal, so only this assembly can change an instance, and a change to
 * a shared instance reaches every holder of it.
 */
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.Common
{
    public class PassPeakInfo
    {
        public static PassPeakInfo NA { get; } = new PassPeakInfo(available: false, preview: false);

        public static PassPeakInfo WithPreview { get; } = new PassPeakInfo(available: true, preview: true);

        /// <summary>
        /// Has the same values as NA but builds a new instance on each call, so later internal
        /// writes to it leave NA untouched.
        /// </summary>
        public static PassPeakInfo Default()
        {
            return new PassPeakInfo()
            {
                Available = false,
                Preview = false,
            };
        }

        public PassPeakInfo(
            bool available,
            bool preview)
        {
            Available = available;
            Preview = preview;
        }

        internal PassPeakInfo()
        {
        }

        public bool Available { get; internal set; }

        public bool Preview { get; internal set; }
    }
}
