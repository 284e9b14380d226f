using System;
using System.Diagnostics;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Infrastructure;

using System.Collections.Generic;
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.CrossCutting.Logging;

/// <summary>
/// Ambient subscription scope for building views. Capture pushes a scope and disposing it pops one.
/// Nested captures must be disposed in reverse order.
/// </summary>
public static class ReactiveContext
{
    /// <summary>
    /// Disposing clears the reference but does not dispose the subscriptions; the caller still owns
    /// them.
    /// </summary>
    public class UserInterfaceCreationTransaction : IDisposable
    {
        public CompositeDisposable CurrentSubscriptions
        {
            get
            {
                logger.Value.Profiling(() => $"Retrieve reactive session [{transactions.Count}].");
                return currentSubscriptions;
            }
            set => currentSubscriptions = value;
        }

        public UserInterfaceCreationTransaction(Stack<UserInterfaceCreationTransaction> transactions, CompositeDisposable currentSubscriptions)
        {
            this.transactions = transactions;

            this.CurrentSubscriptions = currentSubscriptions;
            // Pushed last, so this becomes the scope FromContext returns.
            this.transactions.Push(this);

            logger.Value.Debug($"Capture reactive session [{transactions.Count}].");
        }

        /// <summary>
        /// Pop removes the top entry, not necessarily this one, so dispose in reverse order of
        /// capture.
        /// </summary>
        public void Dispose()
        {
            logger.Value.Debug($"Releasing reactive session [{transactions.Count}].");
            this.Released = true;

            // Any later read of CurrentSubscriptions from this instance returns null.
            this.CurrentSubscriptions = null;

            this.transactions.Pop();
        }

        public bool Released { get; set; }

        private readonly Stack<UserInterfaceCreationTransaction> transactions;
        private CompositeDisposable currentSubscriptions;
        private readonly Lazy<ILogger> logger = new(() => ObjectFactory.Instance.Get<ILogger>());
    }

    /// <summary>
    /// A single static stack shared by all callers, with no locking.
    /// </summary>
    private static Stack<UserInterfaceCreationTransaction> Transactions { get; } = new();
    private static readonly Lazy<ILogger> logger = new(() => ObjectFactory.Instance.Get<ILogger>());

    /// <summary>
    /// Use in a using block so that the pop always happens.
    /// </summary>
    public static UserInterfaceCreationTransaction Capture(CompositeDisposable currentSubscriptions) => new(Transactions, currentSubscriptions);

    /// <summary>
    /// Returns the current <see cref="CompositeDisposable"/> provided by a <see cref="UserInterfaceCreationTransaction"/> obtained by <see cref="Capture"/> method.
    ///
    /// Or the given (if non-null).
    /// </summary>
    /// <exception cref="RalvatiaException">If there is no <see cref="UserInterfaceCreationTransaction"/>, an exception will be thrown.</exception>
    public static CompositeDisposable SelfOrFromContext(this CompositeDisposable subscriptions) => subscriptions ?? FromContext();

    /// <summary>
    /// Introduced for convenience. Combination of <see cref="FromContext"/> and <see cref="ObservableExtensions.InScopeOf{TDisposable}"/>.
    /// </summary>
    /// <exception cref="RalvatiaException">If there is no <see cref="UserInterfaceCreationTransaction"/>, an exception will be thrown.</exception>
    public static T InScopeOfCurrentSubscriptions<T>(this T view) where T : IDisposable
    {
        view.InScopeOf(FromContext());
        return view;
    }

    /// <summary>
    /// Returns the current <see cref="CompositeDisposable"/> provided by a <see cref="UserInterfaceCreationTransaction"/> obtained by <see cref="Capture"/>.
    /// </summary>
    /// <exception cref="RalvatiaException">If there is no <see cref="UserInterfaceCreationTransaction"/>, an exception will be thrown.</exception>
    public static CompositeDisposable FromContext()
    {
        // Stops at a debugger breakpoint before throwing, so missing captures are noticed during
        // development.
        if (Transactions.Count <= 0)
        {
            logger.Value.Warning("Session is not captured.");
            Debugger.Break();
            throw new RalvatiaException("Session is not captured");
        }

        // Returns the innermost captured scope.
        return Transactions.Peek().CurrentSubscriptions;
    }
}
