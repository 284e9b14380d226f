// Stand-in of Android for this project: androidx.lifecycle.Lifecycle, a component's lifecycle
// state, with its states and events.
namespace AndroidX.Lifecycle
{
    public abstract class Lifecycle : Java.Lang.Object
    {
        public abstract State CurrentState { get; }

        public abstract void AddObserver(ILifecycleObserver observer);

        public abstract void RemoveObserver(ILifecycleObserver observer);

        public sealed class State : Java.Lang.Object, IComparable<State>
        {
            State(int order, string name)
            {
                Order = order;
                Name = name;
            }

            internal int Order { get; }

            public string Name { get; }

            public static State Destroyed { get; } = new State(0, "DESTROYED");
            public static State Initialized { get; } = new State(1, "INITIALIZED");
            public static State Created { get; } = new State(2, "CREATED");
            public static State Started { get; } = new State(3, "STARTED");
            public static State Resumed { get; } = new State(4, "RESUMED");

            public bool IsAtLeast(State state) => Order >= state.Order;

            public int CompareTo(State other) => Order.CompareTo(other.Order);

            public override string ToString() => Name;
        }

        public sealed class Event : Java.Lang.Object
        {
            Event(string name, State targetState)
            {
                Name = name;
                TargetState = targetState;
            }

            public string Name { get; }

            public State TargetState { get; }

            public static Event OnCreate { get; } = new Event("ON_CREATE", State.Created);
            public static Event OnStart { get; } = new Event("ON_START", State.Started);
            public static Event OnResume { get; } = new Event("ON_RESUME", State.Resumed);
            public static Event OnPause { get; } = new Event("ON_PAUSE", State.Started);
            public static Event OnStop { get; } = new Event("ON_STOP", State.Created);
            public static Event OnDestroy { get; } = new Event("ON_DESTROY", State.Destroyed);
            /// <summary>
            /// TargetState is null here, where AndroidX's getTargetState throws
            /// IllegalArgumentException for ON_ANY.
            /// </summary>
            public static Event OnAny { get; } = new Event("ON_ANY", null);

            public static Event UpFrom(State state)
                => state == State.Initialized ? OnCreate : state == State.Created ? OnStart : state == State.Started ? OnResume : null;

            public static Event DownFrom(State state)
                => state == State.Created ? OnDestroy : state == State.Started ? OnStop : state == State.Resumed ? OnPause : null;

            public override string ToString() => Name;

            // Marks an observer's method run when its owner is destroyed (@OnLifecycleEvent(ON_DESTROY)).
            [AttributeUsage(AttributeTargets.Method)]
            public sealed class OnDestroyAttribute : Attribute
            {
            }
        }
    }
}
