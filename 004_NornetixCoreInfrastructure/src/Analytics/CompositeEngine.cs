/*
 * Sends each screen view and event to every engine it was given, in array order. An exception
 * thrown by one engine stops the later engines from receiving that call.
 */
namespace Nornetix.Core.Infrastructure.Analytics
{
    public class CompositeEngine : IEngine
    {
        private readonly IEngine[] engines;

        public CompositeEngine(params IEngine[] engines)
        {
            this.engines = engines;
        }

        public void Track(Screen screen)
        {
            foreach (var engine in engines)
                engine.Track(screen);
        }

        public void Track(Event evt)
        {
            foreach (var engine in engines)
                engine.Track(evt);
        }
    }
}
