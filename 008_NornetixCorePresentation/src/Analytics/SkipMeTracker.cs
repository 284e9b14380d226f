namespace Nornetix.Core.Presentation.Analytics
{
    /// <summary>
    /// An empty tracker to skip tracking of the page.
    /// </summary>
    public class SkipMeTracker : IScreenTracker
    {
        /// <summary>
        /// Intentionally does nothing, so a page using this tracker sends no screen view.
        /// </summary>
        public void Track()
        {
        }
        
        public void Dispose()
        {
        }
    }
}
