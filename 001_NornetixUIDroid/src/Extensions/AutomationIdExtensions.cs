using Android.Views;

namespace Nornetix.UI.Droid.Extensions
{
    /// <summary>
    /// Names a view for UI tests: the id is the view's content description, which test tools find
    /// views by.
    /// </summary>
    public static class AutomationIdExtensions
    {
        public static T SetAutomationId<T>(this T view, string automationId) where T : View
        {
            view.ContentDescription = automationId;
            return view;
        }
    }
}
