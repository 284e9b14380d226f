/*
 * Registers the logging, delay and current-time services as singletons; the singleton lifestyle
 * runs the ILogger delegate only once, on first resolve.
 */
using SimpleInjector;
using Nornetix.CrossCutting.AsyncHelpers;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Inject.Modules
{
    public class CrossCuttingModule
    {
        public static void Configure(Container container)
        {
            container.Register<ILogger>(() => new Logger(), Lifestyle.Singleton);

            container.Register<IDelayService, TaskDelayService>(Lifestyle.Singleton);
            container.Register<IDateTime, Now>(Lifestyle.Singleton);
        }
    }
}
