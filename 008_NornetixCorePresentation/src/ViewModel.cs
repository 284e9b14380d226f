/*
 * Base for screens. Start and Stop run a fixed sequence of hooks and drive a private lifecycle
 * that others watch through Lifecyle. Scope collects disposables released by Destroy, and
 * WhenBecomeActive queues actions replayed on Start. The first Start calls OnStartup and later
 * ones OnResume, both before OnStart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;

using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Presentation.GlobalEvents;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation
{
    public abstract class ViewModel : ActiveObject
    {
        /// <summary>
        /// Private so only Start and Stop change its state. Outside code sees it only as ILifecyle.
        /// </summary>
        private ViewModelLifecyle lifecyle = new ViewModelLifecyle();
        private bool _startedup;
        private IList<Act> _onActivate;

        internal event EventHandler StateChanged;

        [Obsolete]
        public virtual Lazy<IExtendedMessenger> Messenger { get; } =
            new Lazy<IExtendedMessenger>(() => EventManager.CreateMessanger());

        public CompositeDisposable Scope { get; } = new CompositeDisposable();

        protected virtual bool DisposeMessanger => true;

        public ILifecyle Lifecyle => lifecyle;

        public bool UserHasPermission(UserPermission permission)
        {
            // A missing session or membership yields false instead of throwing.
            return App.Session?.Membership?.HasPermission(permission) ?? false;
        }

        public override void Start()
        {
            base.Start();
            StateChanged?.Invoke(this, EventArgs.Empty);
            // Iterates a ToList copy because runOnce entries are removed from _onActivate inside
            // the loop. SelfOrEmpty is applied since the list stays null until the first
            // RegisterAct.
            foreach (var a in _onActivate.SelfOrEmpty().ToList())
            {
                a.Action();
                if (a.RunOnce)
                {
                    _onActivate.Remove(a);
                }
            }
            if (!_startedup)
            {
                OnStartup();
                _startedup = true;
            }
            else
            {
                OnResume();
            }
            OnStart();
            // Lifecycle observers are told last, after every hook has run.
            lifecyle.Start();
        }

        protected virtual void OnStartup() { }
        protected virtual void OnResume() { }
        protected virtual void OnStart() { }

        /// <summary>
        /// Mirrors Start: StateChanged, then OnStop, then lifecycle observers.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            StateChanged?.Invoke(this, EventArgs.Empty);
            OnStop();
            lifecyle.Stop();
        }

        protected virtual void OnStop() { }

        public void Destroy()
        {
            // Scope is disposed before OnDestroy, so an override cannot count on anything added to
            // Scope still being live.
            Scope.Dispose();
            OnDestroy();
        }

        protected virtual void OnDestroy() { }

        /// <summary>
        /// When active, the action runs now and, unless runOnce, is also kept for later Starts; a
        /// runOnce action that already ran is not stored. When inactive it is stored either way,
        /// runs on the next Start, and is then dropped if runOnce.
        /// </summary>
        public void WhenBecomeActive(Action action, bool runOnce = false)
        {
            if (IsActive)
            {
                action();
                if (!runOnce) RegisterAct(action, runOnce);
            }
            else
            {
                RegisterAct(action, runOnce);
            }
        }

        private void RegisterAct(Action action, bool runOnce)
        {
            _onActivate = _onActivate ?? new List<Act>();
            _onActivate.Add(new Act() { Action = action, RunOnce = runOnce });
        }

        private class Act
        {
            public Action Action { get; set; }
            public bool RunOnce { get; set; }
        }

        private class ViewModelLifecyle : ILifecyle
        {
            private List<ILifecycleObserver> observers = new List<ILifecycleObserver>();
            private bool started;

            public bool Active => started;

            public void Start()
            {
                // Start and Stop notify only on a real change, so repeated calls do not notify
                // twice.
                if (!started)
                {
                    started = true;
                    observers.ForEach(observer => observer.OnStart());
                }
            }

            public void Stop()
            {
                if (started)
                {
                    started = false;
                    observers.ForEach(observer => observer.OnStop());
                }
            }

            public void AddObserver(ILifecycleObserver observer)
            {
                observers.Add(observer);
                // A late observer of a running lifecycle gets OnStart at once, so it does not miss
                // the current state.
                if (started)
                {
                    observer.OnStart();
                }
            }

            public void RemoveObserver(ILifecycleObserver observer)
            {
                // Removing an observer sends it no OnStop.
                observers.Remove(observer);
            }
        }

        ~ViewModel()
        {
            // Disposes the messenger only if it was created and DisposeMessanger allows it, so the
            // finalizer never creates one just to dispose it.
            if (DisposeMessanger && Messenger.IsValueCreated)
            {
                Messenger.Value.Dispose();
            }
        }
    }

    [Obsolete]
    public abstract class PayloadedViewModel : ViewModel, Common.IHasPayload
    {
        public abstract object GetPayload();
        public abstract void SetPayload(object payload);
        public abstract Type PayloadType { get; }
    }

    [Obsolete]
    public abstract class PayloadedViewModel<TPayload> : PayloadedViewModel
    {
        protected abstract TPayload GetPayloadObject();
        protected abstract void SetPayloadObject(TPayload payload);

        public override object GetPayload()
        {
            return GetPayloadObject();
        }

        public override void SetPayload(object payload)
        {
            // A payload that is not a TPayload fails in the cast.
            SetPayloadObject((TPayload) payload);
        }

        public override Type PayloadType { get { return typeof(TPayload); } }
    }
}
