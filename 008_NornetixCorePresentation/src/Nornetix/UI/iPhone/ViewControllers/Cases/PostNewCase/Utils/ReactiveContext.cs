/*
 * Keeps a static stack of capture transactions so that UI-building code can find the
 * CompositeDisposable it should attach subscriptions to without passing it around. Capture pushes
 * a new transaction, FromContext reads the top one, and disposing a transaction pops the stack.
 * Captures must therefore be disposed in reverse order of creation, as nested using blocks do.
 * With captures A then B, FromContext returns B's scope until B is disposed, and then A's.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.UI.iPhone.ViewControllers.Cases.PostNewCase.Utils
{
    public static class ReactiveContext
    {
        private static readonly Lazy<ILogger> logger = new(() => ObjectFactory.Instance.Get<ILogger>());

        /// <summary>
        /// Shared by every caller of this class; the top entry is the active scope.
        /// </summary>
        private static Stack<UserInterfaceCreationTransaction> Transactions { get; } = new();

        public static UserInterfaceCreationTransaction Capture(CompositeDisposable currentSubscriptions) => new(Transactions, currentSubscriptions);

        /// <summary>
        /// An explicit scope wins, and only null falls back to the captured one.
        /// </summary>
        public static CompositeDisposable SelfOrFromContext(this CompositeDisposable subscriptions) => subscriptions ?? FromContext();

        public static T InScopeOfCurrentSubscriptions<T>(this T view) where T : IDisposable
        {
            view.InScopeOf(FromContext());

            return view;
        }

        public static CompositeDisposable FromContext()
        {
            // With no capture active, this warns, breaks into the debugger and then throws, so a
            // missing scope fails loudly instead of returning null.
            if (Transactions.Count <= 0)
            {
                logger.Value.Warning("Session is not captured.");

                Debugger.Break();

                throw new RalvatiaException("Session is not captured");
            }

            return Transactions.Peek().CurrentSubscriptions;
        }

        public class UserInterfaceCreationTransaction : IDisposable
        {
            private readonly Stack<UserInterfaceCreationTransaction> transactions;

            private CompositeDisposable currentSubscriptions;

            private readonly Lazy<ILogger> logger = new(() => ObjectFactory.Instance.Get<ILogger>());

            public UserInterfaceCreationTransaction(Stack<UserInterfaceCreationTransaction> transactions, CompositeDisposable currentSubscriptions)
            {
                this.transactions = transactions;
                CurrentSubscriptions = currentSubscriptions;

                transactions.Push(this);

                logger.Value.Debug($"Capture reactive session [{transactions.Count}].");
            }

            public bool Released { get; set; }

            public CompositeDisposable CurrentSubscriptions
            {
                get
                {
                    logger.Value.DebugOnly(() => $"Retrieve reactive session [{transactions.Count}].");

                    return currentSubscriptions;
                }

                set => currentSubscriptions = value;
            }

            public void Dispose()
            {
                logger.Value.Debug($"Releasing reactive session [{transactions.Count}].");

                // Pops whatever is on top, not necessarily this instance. The count logged above
                // is the depth before popping.
                Released = true;
                CurrentSubscriptions = null;
                transactions.Pop();
            }
        }
    }
}
