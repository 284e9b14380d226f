// Stand-in of Android for this project: androidx.lifecycle.LiveData, a value its observers hear
// of while their owner is at least started; an observer whose owner starts after the value was
// set hears the latest value then, and an owner's destruction drops its observers.
namespace AndroidX.Lifecycle
{
    public class LiveData : Java.Lang.Object
    {
        readonly List<(ILifecycleOwner Owner, IObserver Observer)> observers = new();
        readonly Dictionary<IObserver, int> seen = new();
        Java.Lang.Object value;
        bool hasValue;
        int version;

        public LiveData()
        {
        }

        public LiveData(Java.Lang.Object value) => SetValue(value);

        public virtual Java.Lang.Object Value => value;

        public bool HasObservers => observers.Count > 0;

        public virtual void Observe(ILifecycleOwner owner, IObserver observer)
        {
            // Unlike AndroidX, this stub registers the observer even when the owner is already
            // destroyed, or when the observer is already held by another owner; AndroidX ignores
            // the first case and throws IllegalArgumentException for the second.
            observers.Add((owner, observer));
            if (hasValue && IsActive(owner))
                Deliver(observer);
            owner?.Lifecycle.AddObserver(new OwnerWatcher(this, owner, observer));
        }

        void Deliver(IObserver observer)
        {
            seen[observer] = version;
            observer.OnChanged(value);
        }

        // Hears the owner's lifecycle: on its start, the latest value the observer has not heard.
        sealed class OwnerWatcher : Java.Lang.Object, IDefaultLifecycleObserver
        {
            readonly LiveData data;
            readonly ILifecycleOwner owner;
            readonly IObserver observer;

            internal OwnerWatcher(LiveData data, ILifecycleOwner owner, IObserver observer)
            {
                this.data = data;
                this.owner = owner;
                this.observer = observer;
            }

            public void OnStart(ILifecycleOwner lifecycleOwner)
            {
                var registered = data.observers.Any(o => o.Owner == owner && o.Observer == observer);
                if (registered && data.hasValue && (!data.seen.TryGetValue(observer, out var heard) || heard != data.version))
                    data.Deliver(observer);
            }

            public void OnDestroy(ILifecycleOwner lifecycleOwner)
            {
                data.observers.RemoveAll(o => o.Owner == owner && o.Observer == observer);
            }
        }

        public virtual void ObserveForever(IObserver observer) => Observe(null, observer);

        public virtual void RemoveObserver(IObserver observer) => observers.RemoveAll(o => o.Observer == observer);

        public virtual void RemoveObservers(ILifecycleOwner owner) => observers.RemoveAll(o => o.Owner == owner);

        static bool IsActive(ILifecycleOwner owner) => owner == null || owner.Lifecycle.CurrentState.IsAtLeast(Lifecycle.State.Started);

        protected virtual void SetValue(Java.Lang.Object newValue)
        {
            value = newValue;
            hasValue = true;
            version++;
            foreach (var (owner, observer) in observers.ToList())
                if (IsActive(owner))
                    Deliver(observer);
        }

        /// <summary>
        /// Sets the value at once on the calling thread, unlike AndroidX, which posts it to the
        /// main thread for later delivery.
        /// </summary>
        protected virtual void PostValue(Java.Lang.Object newValue) => SetValue(newValue);

        internal void Set(Java.Lang.Object newValue) => SetValue(newValue);
    }

    public class MutableLiveData : LiveData
    {
        public MutableLiveData()
        {
        }

        public MutableLiveData(Java.Lang.Object value) : base(value)
        {
        }

        public new void SetValue(Java.Lang.Object value) => base.SetValue(value);

        public new void PostValue(Java.Lang.Object value) => base.PostValue(value);
    }

    public interface IObserver : Android.Runtime.IJavaObject
    {
        void OnChanged(Java.Lang.Object value);
    }
}
