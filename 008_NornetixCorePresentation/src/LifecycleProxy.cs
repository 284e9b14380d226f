/*
 * Acts as an ILifecyle whose real source can be set or swapped later. It remembers every added
 * observer, forwards adds and removes to the current lifecycle, and reports inactive while none is
 * set.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation
{
    public class LifecycleProxy : ILifecyle
    {
        private List<ILifecycleObserver> observers = new  List<ILifecycleObserver>();
        private ILifecyle lifecycle;

        public bool Active { get { return lifecycle?.Active ?? false; }}

        public void AddObserver(ILifecycleObserver observer)
        {
            observers.Add(observer);
            lifecycle?.AddObserver(observer);
        }

        public void RemoveObserver(ILifecycleObserver observer)
        {
            observers.Remove(observer);
            lifecycle?.RemoveObserver(observer);
        }

        public void SetLifecycle(ILifecyle lifecycle)
        {
            if (this.lifecycle == lifecycle)
            {
                return;
            }

            if (this.lifecycle != null)
            {
                foreach (var observer in observers)
                {
                    this.lifecycle.RemoveObserver(observer);
                }
            }

            if (lifecycle != null)
            {
                foreach (var observer in observers)
                {
                    lifecycle.AddObserver(observer);
                }
            }

            // Observers have already been moved to the new lifecycle, so the old one can no longer
            // tell them it stopped. If it was active and the new one is not, each observer gets
            // OnStop here. Example: old active and new null gives wasActive true and nowActive
            // false, so every observer receives OnStop.
            var wasActive = this.lifecycle?.Active ?? false;
            var nowActive = lifecycle?.Active ?? false;
            if (wasActive && !nowActive)
            {
                foreach (var observer in observers)
                {
                    observer.OnStop();
                }
            }
            this.lifecycle = lifecycle;
        }
    }
}
