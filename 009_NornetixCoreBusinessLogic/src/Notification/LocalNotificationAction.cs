namespace Nornetix.Core.BusinessLogic.Notification
{
    using Nornetix.Core.BusinessLogic;

    /// <summary>
    /// Local notification action.
    /// </summary>
    public class LocalNotificationAction : LocalNotification
    {
        /// <summary>
        /// Gets or sets the user acion.
        /// </summary>
        /// <value>The user acion.</value>
        public string UserAcion { get; set; }

        /// <summary>
        /// The default action
        /// </summary>
        public static readonly string DefaultAction = "default";

        /// <summary>
        /// The dismiss action
        /// </summary>
        public static readonly string DismissAction = "dismiss";
    }
}
