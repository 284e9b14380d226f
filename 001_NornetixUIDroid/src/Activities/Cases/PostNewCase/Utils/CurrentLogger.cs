/*
 * Resolves the shared logger from the object factory on first use and reuses it on later reads.
 */
namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils
{
    using Nornetix.CrossCutting;
    using Nornetix.CrossCutting.Logging;

    public static class CurrentLogger
    {
        private static ILogger logger;

        public static ILogger Instance
        {
            get => logger ?? (logger = ObjectFactory.Instance.Get<ILogger>());
        }
    }
}
