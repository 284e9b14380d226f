using System;

namespace Nornetix.UI.Droid.Services.KeepModelAlive
{
    /// <summary>
    /// The screen's view model outlives the screen: it is kept in ViewModelsStackOfHeaps under the
    /// host activity and screen indexes, and handed back when the screen is shown again.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class KeepModelAliveAttribute : Attribute
    {
    }
}
