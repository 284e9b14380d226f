// Stand-in of Android for this project: androidx.lifecycle.LiveData, a value its observers hear
// of while their owner is at least started.
namespace AndroidX.Lifecycle
{
    public class LiveData : Java.Lang.Object
    {
        readonly List<(ILifecycleOwner Owner, IObserver Observer)> observers = new();
        Java.Lang.Object value;
        bool hasValue;

        public LiveData()
        {
        }

        public LiveData(Java.Lang.Object value) => SetValue(value);

        public virtual Java.Lang.Object Value => value;

        public bool HasObservers => observers.Count > 0;

        public virtual void Observe(ILifecycleOwner owner, IObserver observer)
        {
            observers.Add((owner, observer));
            if (hasValue && IsActive(owner))
                observer.OnChanged(value);
        }

        public virtual void ObserveForever(IObserver observer) => Observe(null, observer);

        public virtual void RemoveObserver(IObserver observer) => observers.RemoveAll(o => o.Observer == observer);

        public virtual void RemoveObservers(ILifecycleOwner owner) => observers.RemoveAll(o => o.Owner == owner);

        static bool IsActive(ILifecycleOwner owner) => owner == null || owner.Lifecycle.CurrentState.IsAtLeast(Lifecycle.State.Started);

        protected virtual void SetValue(Java.Lang.Object newValue)
        {
            value = newValue;
            hasValue = true;
            foreach (var (owner, observer) in observers.ToList())
                if (IsActive(owner))
                    observer.OnChanged(newValue);
        }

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
