/*
 * Extends the MvvmLight IMessenger with disposal and with typed global event lookups keyed by a
 * message type. It also adds a parallel set of offline register and unregister calls whose
 * overloads mirror the messenger's token and derived-message variants.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;

namespace Nornetix.Core.Presentation.GlobalEvents
{
    /// <summary>
    /// Every lookup takes its key type either as a Type or as a generic argument, plus an optional
    /// token that defaults to null.
    /// </summary>
    [Obsolete("Please, never use it! It is a big mess!!!")]
    public interface IExtendedMessenger :
        IMessenger,
        IDisposable
    {
        IGlobalEvent Ensure(
            Type key,
            object token = null
        );

        IGlobalEvent Ensure<TEvent>(
            object token = null
        );

        /// <summary>
        /// Get keeps Ensure's key and token parameters and adds a findDerivedMessagesToo flag that
        /// defaults to false.
        /// </summary>
        IGlobalEvent Get(
            Type key,
            object token = null,
            bool findDerivedMessagesToo = false
        );

        IGlobalEvent Get<TEvent>(
            object token = null,
            bool findDerivedMessagesToo = false
        );

        /// <summary>
        /// The four RegisterOffline overloads pair a recipient and an action with an optional
        /// token, an optional flag for derived messages, or both.
        /// </summary>
        void RegisterOffline<TMessage>(
            object recipient,
            Action<TMessage> action
        );

        void RegisterOffline<TMessage>(
            object recipient,
            object token,
            Action<TMessage> action
        );

        void RegisterOffline<TMessage>(
            object recipient,
            bool receiveDerivedMessagesToo,
            Action<TMessage> action
        );

        void RegisterOffline<TMessage>(
            object recipient,
            object token,
            bool receiveDerivedMessagesToo,
            Action<TMessage> action
        );

        /// <summary>
        /// The UnregisterOffline overloads narrow removal step by step: by recipient alone, then by
        /// message type, then additionally by token, by action, or by token and action.
        /// </summary>
        void UnregisterOffline(
            object recipient
        );

        void UnregisterOffline<TMessage>(
            object recipient
        );

        void UnregisterOffline<TMessage>(
            object recipient,
            object token
        );

        void UnregisterOffline<TMessage>(
            object recipient,
            Action<TMessage> action
        );

        void UnregisterOffline<TMessage>(
            object recipient,
            object token,
            Action<TMessage> action
        );

        /// <summary>
        /// GetAllDerived returns a sequence of events instead of a single one.
        /// </summary>
        IEnumerable<IGlobalEvent> GetAllDerived(
            Type key,
            object token = null
        );

        IEnumerable<IGlobalEvent> GetAllDerived<TEvent>(object token = null);
    }
}
