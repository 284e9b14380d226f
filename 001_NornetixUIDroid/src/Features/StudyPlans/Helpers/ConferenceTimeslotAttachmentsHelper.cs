using Android.Widget;

namespace Nornetix.UI.Droid.Features.StudyPlans.Helpers
{
    /// <summary>
    /// Holds the attachments container of a conference time slot row.
    /// </summary>
    public class ConferenceTimeslotAttachmentsHelper
    {
        public ConferenceTimeslotAttachmentsHelper(LinearLayout container)
        {
            Container = container;
        }

        public LinearLayout Container { get; }
    }
}
