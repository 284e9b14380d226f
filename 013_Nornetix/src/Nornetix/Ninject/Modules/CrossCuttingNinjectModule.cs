/*
 * Binds the logger and the delay service as one shared instance each per kernel; the logger's
 * lambda runs only on the first request.
 */
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.AsyncHelpers;
using Nornetix.CrossCutting.Logging;
using Ninject.Modules;

namespace Nornetix.Ninject.Modules {
    public class CrossCuttingNinjectModule : NinjectModule {
        /// <inheritdoc />
        public override void Load() {
            Bind<ILogger>().ToMethod(_ => new Logger()).InSingletonScope();
            Bind<IDelayService>().To<TaskDelayService>().InSingletonScope();
        }
    }
}
