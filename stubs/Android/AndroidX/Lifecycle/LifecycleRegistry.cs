// Stand-in of Android for this project: androidx.lifecycle.LifecycleRegistry. Moving its state
// sends each observer the events in between, in order; an observer added late catches up.
namespace AndroidX.Lifecycle
{
    public class LifecycleRegistry : Lifecycle
    {
        readonly ILifecycleOwner owner;
        readonly List<(ILifecycleObserver Observer, State State)> observers = new();
        State state = State.Initialized;

        public LifecycleRegistry(ILifecycleOwner provider) => owner = provider;

        public override State CurrentState => state;

        /// <summary>
        /// No main-thread check here, unlike AndroidX's LifecycleRegistry, which throws
        /// IllegalStateException when called off the main thread.
        /// </summary>
        public void SetCurrentState(State value)
        {
            state = value;
            Sync();
        }

        public void HandleLifecycleEvent(Event e) => SetCurrentState(e.TargetState);

        public override void AddObserver(ILifecycleObserver observer)
        {
            if (observers.Any(o => o.Observer == observer))
                return;
            observers.Add((observer, state == State.Destroyed ? State.Destroyed : State.Initialized));
            Sync();
        }

        public override void RemoveObserver(ILifecycleObserver observer) => observers.RemoveAll(o => o.Observer == observer);

        public int ObserverCount => observers.Count;

        void Sync()
        {
            for (var i = 0; i < observers.Count; i++)
            {
                var (observer, observed) = observers[i];
                while (observed.Order != state.Order && observers.Count > i && observers[i].Observer == observer)
                {
                    var e = observed.Order < state.Order ? Event.UpFrom(observed) : Event.DownFrom(observed);
                    if (e == null)
                        break;
                    observed = observed.Order < state.Order ? e.TargetState : (e == Event.OnDestroy ? State.Destroyed : e.TargetState);
                    observers[i] = (observer, observed);
                    Dispatch(observer, e);
                }
            }
        }

        void Dispatch(ILifecycleObserver observer, Event e)
        {
            if (observer is IDefaultLifecycleObserver defaults)
            {
                if (e == Event.OnCreate) defaults.OnCreate(owner);
                else if (e == Event.OnStart) defaults.OnStart(owner);
                else if (e == Event.OnResume) defaults.OnResume(owner);
                else if (e == Event.OnPause) defaults.OnPause(owner);
                else if (e == Event.OnStop) defaults.OnStop(owner);
                else if (e == Event.OnDestroy) defaults.OnDestroy(owner);
            }
            if (observer is ILifecycleEventObserver events)
                events.OnStateChanged(owner, e);
            if (e == Event.OnDestroy)
                foreach (var method in observer.GetType().GetMethods().Where(m => m.IsDefined(typeof(Event.OnDestroyAttribute), true) && m.GetParameters().Length == 0))
                    method.Invoke(observer, null);
        }
    }
}
