/*
 * Tracks whether an object is running: Start sets IsActive to true and Stop sets it to false, each
 * raising a change notification, and subclasses may override both.
 */
namespace Nornetix.Core.Presentation
{
    public abstract class ActiveObject : ObservableObject, IActiveObject
    {
        public bool IsActive { get; private set; }

        public virtual void Start()
        {
            IsActive = true;
            OnPropertyChanged(nameof(IsActive));
        }

        public virtual void Stop()
        {
            IsActive = false;
            OnPropertyChanged(nameof(IsActive));
        }
    }
}
