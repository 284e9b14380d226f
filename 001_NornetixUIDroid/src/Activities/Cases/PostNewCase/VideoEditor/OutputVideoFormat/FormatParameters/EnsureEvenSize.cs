/*
 * Decorator that rounds each odd dimension of another IVideoSize up to the next even number,
 * re-reading the wrapped size on every access.
 */
using Android.Util;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters
{
    public class EnsureEvenSize : IVideoSize
    {
        private readonly IVideoSize origin;

        public EnsureEvenSize(IVideoSize origin)
        {
            this.origin = origin;
        }

        /// <summary>
        /// Example: 1279x721 becomes 1280x722.
        /// </summary>
        public Size Size => new Size(
            origin.Size.Width % 2 == 1 ? origin.Size.Width + 1 : origin.Size.Width,
            origin.Size.Height % 2 == 1 ? origin.Size.Height + 1 : origin.Size.Height);
    }
}
