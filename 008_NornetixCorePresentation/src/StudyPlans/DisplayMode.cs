/*
 * Study plan display mode, either calendar or list; Calendar is the default value.
 */
namespace Nornetix.Core.Presentation.StudyPlans
{
    public enum DisplayMode
    {
        Calendar,
        List
    }
}
