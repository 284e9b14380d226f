using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using GalaSoft.MvvmLight.Messaging;

namespace Nornetix.Core.Presentation.GlobalEvents
{

	/// <summary>
	/// Process-wide message hub. Events are keyed by message type plus an optional token, and each
	/// event keeps its own live handlers and its own offline queues. The dictionary lock guards
	/// only the dictionary. Each event has its own lock for its handlers, so the two locks are
	/// never held for the same data.
	/// </summary>
	public class EventManager : IExtendedMessenger, IMessenger, IDisposable
	{
		/// <summary>The singleton instance.</summary>
		public static readonly EventManager Instance = new EventManager();

		/// <summary>Synchronization access to the local manager.</summary>
		private ReaderWriterLockSlim _syncEvents = new ReaderWriterLockSlim();

		/// <summary>Local manager.</summary>
		private Dictionary<EventKey, Event> _events = new Dictionary<EventKey, Event>();

		/// <summary>
		/// Protected constructor.</summary>
		protected EventManager()
		{
		}

		/// <summary>
		/// Creates a source of messages</summary>
		/// <returns>Implementor of IExtendedMessenger.</returns>
		public static IExtendedMessenger CreateMessanger()
		{
			// Returns an independent hub with its own dictionary. Messages sent here never reach
			// recipients registered on Instance, and the reverse holds too.
			return new EventManager();
		}

		/// <summary>
		/// Gets all events that can convert a message to a derived type.</summary>
		/// <typeparam name="TEvent">The message type.</typeparam>
		/// <param name="token">Token to distinguishes instances.</param>
		/// <returns>All events that can convert the message to the corresponding type.</returns>
		public IEnumerable<IGlobalEvent> GetAllDerived<TEvent>(object token = null)
		{
			return GetAllDerived(typeof(TEvent), token);
		}

		/// <summary>
		/// Gets all events that can convert a message to a derived type.</summary>
		/// <param name="key">The message type.</param>
		/// <param name="token">Token to distinguishes instances.</param>
		/// <returns>All events that can convert the message to the corresponding type.</returns>
		public IEnumerable<IGlobalEvent> GetAllDerived(Type key, object token = null)
		{
			this._syncEvents.EnterReadLock();
			try
			{
				List<IGlobalEvent> result = new List<IGlobalEvent>();

				// The exact type/token pair is added first, so when it exists it is always the
				// first element of the result.
				if (this._events.TryGetValue(EventKey.Get(key, token), out Event ev))
				{
					result.Add(ev);
				}

				// Only interfaces are searched, never base classes. A message of a class type
				// finds events registered for its interfaces, but not for its base class. The
				// order of ImplementedInterfaces is not fixed.
				foreach (Type t in key.GetTypeInfo().ImplementedInterfaces)
				{
					// The same token is used for the interface lookup, so a channel with a token
					// never matches an event registered without one.
					if (this._events.TryGetValue(EventKey.Get(t, token), out ev))
					{
						result.Add(ev);
					}
				}

				return result;
			}
			finally
			{
				this._syncEvents.ExitReadLock();
			}
		}

		/// <summary>
		/// Gets the event for the specified message type.</summary>
		/// <typeparam name="TEvent">The message type.</typeparam>
		/// <param name="token">Token to distinguishes instances.</param>
		/// <param name="findDerivedMessagesToo">Search the type hierarchy for events that can convert the message to the desired type.</param>
		/// <returns>The event of the message type and token.</returns>
		public IGlobalEvent Get<TEvent>(object token = null, bool findDerivedMessagesToo = false)
		{
			return Get(typeof(TEvent), token, findDerivedMessagesToo);
		}

		/// <summary>
		/// Gets the event for the specified message type.</summary>
		/// <param name="key">The message type.</param>
		/// <param name="token">Token to distinguishes instances.</param>
		/// <param name="findDerivedMessagesToo">Search the type hierarchy for events that can convert the message to the desired type.</param>
		/// <returns>The event of the message type and token, or null.</returns>
		public IGlobalEvent Get(Type key, object token = null, bool findDerivedMessagesToo = false)
		{
			this._syncEvents.EnterReadLock();
			try
			{
				// The exact match wins over any interface match, even when findDerivedMessagesToo
				// is true.
				if (this._events.TryGetValue(EventKey.Get(key, token), out Event ev))
				{
					return ev;
				}

				if (findDerivedMessagesToo)
				{
					// The first interface with an event is returned. If several interfaces have
					// events, which one wins depends on the order the reflection API gives.
					foreach (Type t in key.GetTypeInfo().ImplementedInterfaces)
					{
						if (this._events.TryGetValue(EventKey.Get(t, token), out ev))
						{
							return ev;
						}
					}
				}

				return null;
			}
			finally
			{
				this._syncEvents.ExitReadLock();
			}
		}

		/// <summary>
		/// Gets the event for the specified message type.</summary>
		/// <typeparam name="TEvent">The message type.</typeparam>
		/// <param name="token">Token to distinguishes instances.</param>
		/// <returns>The event of the message type and token.</returns>
		public IGlobalEvent Ensure<TEvent>(object token = null)
		{
			return Ensure(typeof(TEvent), token);
		}

		/// <summary>
		/// Ensures that an event exists for the specified message type exists, if not, a new event is created.</summary>
		/// <param name="key">The message type.</param>
		/// <param name="token">Token to distinguishes instances.</param>
		/// <returns>The event of the message type and token.</returns>
		public IGlobalEvent Ensure(Type key, object token = null)
		{
			// Only one thread at a time may hold the upgradeable read lock. So two callers cannot
			// both miss the lookup and then both Add the same key, which would throw a
			// duplicate-key exception.
			this._syncEvents.EnterUpgradeableReadLock();
			try
			{
				if (this._events.TryGetValue(EventKey.Get(key, token), out Event ev))
				{
					return ev;
				}

				this._syncEvents.EnterWriteLock();
				try
				{
					// The key is rebuilt rather than reused. That is harmless, because EventKey
					// equality compares the type and token values, not the reference.
					this._events.Add(EventKey.Get(key, token), ev = this.CreateEvent(key, token));
					return ev;
				}
				finally
				{
					this._syncEvents.ExitWriteLock();
				}
			}
			finally
			{
				this._syncEvents.ExitUpgradeableReadLock();
			}
		}

		/// <summary>
		/// Registers a messager recipient for a type of message. The action
		/// parameter will be executed when a corresponding message is sent. 
		/// See <see cref="M:GalaSoft.MvvmLight.Messaging.IMessenger.Register``1(System.Object,System.Action{``0})" />
		/// for details.</summary>
		/// <typeparam name="TMessage">The type of message that the recipient registers
		/// for.</typeparam>
		/// <param name="recipient">The recipient that will receive the messages.</param>
		/// <param name="action">The action that will be executed when a message
		/// of type TMessage is sent.</param>
		/// <param name="keepTargetAlive">If true, the target of the Action will
		/// be kept as a hard reference, which might cause memory leaks. You should
		/// only set this parameter to true if you must, and only for short periods
		/// of time (see long lived messengers).</param>
		public void Register<TMessage>(object recipient, Action<TMessage> action, bool keepTargetAlive = false)
		{
			// Registers without a token and with an exact-type match only.
			Register<TMessage>(recipient, null, action, false);
		}

		/// <summary>
		/// Registers a messenger recipient for a type of message TMessage. 
		/// The action parameter will be executed when a corresponding message is
		/// sent. 
		/// See <see cref="M:GalaSoft.MvvmLight.Messaging.IMessenger.Register``1" />
		/// for details.</summary>
		/// <typeparam name="TMessage">The type of message that the recipient registers
		/// for.</typeparam>
		/// <param name="recipient">The recipient that will receive the messages.</param>
		/// <param name="token">A token for a messaging channel. If a recipient registers
		/// using a token, and a sender sends a message using the same token, then this
		/// message will be delivered to the recipient. Other recipients who did not
		/// use a token when registering (or who used a different token) will not
		/// get the message. Similarly, messengers who did not use a token when sending
		/// the message, will not deliver it to that recipient.</param>
		/// <param name="action">The action that will be executed when a message
		/// of type TMessage is sent.</param>
		/// <param name="keepTargetAlive">If true, the target of the Action will
		/// be kept as a hard reference, which might cause memory leaks. You should
		/// only set this parameter to true if you must, and only for short periods
		/// of time (see long lived messengers).</param>
		public void Register<TMessage>(object recipient, object token, Action<TMessage> action, bool keepTargetAlive = false)
		{
			// Default registration: exact message type only. A message whose runtime type is a
			// subclass of TMessage is skipped for this handler.
			Register<TMessage>(recipient, token, false, action, false);
		}

		/// <summary>
		/// Registers a messenger recipient for a type of message TMessage. 
		/// The action parameter will be executed when a corresponding message is
		/// sent. 
		/// See <see cref="M:GalaSoft.MvvmLight.Messaging.IMessenger.Register``1" />
		/// for details.</summary>
		/// <typeparam name="TMessage">The type of message that the recipient registers
		/// for.</typeparam>
		/// <param name="recipient">The recipient that will receive the messages.</param>
		/// <param name="token">A token for a messaging channel. If a recipient registers
		/// using a token, and a sender sends a message using the same token, then this
		/// message will be delivered to the recipient. Other recipients who did not
		/// use a token when registering (or who used a different token) will not
		/// get the message. Similarly, messengers who did not use a token when sending
		/// the message, will not deliver it to that recipient.</param>
		/// <param name="receiveDerivedMessagesToo">If is <c>true</c> then messages that are derived from the specified message type can also be intercepted.</param>
		/// <param name="action">The action that will be executed when a message
		/// of type TMessage is sent.</param>
		/// <param name="keepTargetAlive">If true, the target of the Action will
		/// be kept as a hard reference, which might cause memory leaks. You should
		/// only set this parameter to true if you must, and only for short periods
		/// of time (see long lived messengers).</param>
		public void Register<TMessage>(object recipient, object token, bool receiveDerivedMessagesToo, Action<TMessage> action, bool keepTargetAlive = false)
		{
			// Registering is what creates the event. A Send before any registration finds no event
			// and is dropped with no error.
			Event ev = (Event)Ensure<TMessage>(token);
			// The handler holds the recipient only weakly. Once the recipient is collected, the
			// handler reports Disposed and is skipped or swept away.
			Handler<TMessage> hdl = new Handler<TMessage>(recipient, receiveDerivedMessagesToo, action);
			// Attaching the same recipient and action twice keeps only the first handler; the
			// second Attach is ignored.
			ev.Attach(hdl);
		}

		/// <summary>
		/// Registers a messenger recipient for a type of message TMessage. 
		/// The action parameter will be executed when a corresponding message is
		/// sent. 
		/// See <see cref="M:GalaSoft.MvvmLight.Messaging.IMessenger.Register``1" />
		/// for details.</summary>
		/// <typeparam name="TMessage">The type of message that the recipient registers
		/// for.</typeparam>
		/// <param name="recipient">The recipient that will receive the messages.</param>
		/// <param name="receiveDerivedMessagesToo">If is <c>true</c> then messages that are derived from the specified message type can also be intercepted.</param>
		/// <param name="action">The action that will be executed when a message
		/// of type TMessage is sent.</param>
		/// <param name="keepTargetAlive">If true, the target of the Action will
		/// be kept as a hard reference, which might cause memory leaks. You should
		/// only set this parameter to true if you must, and only for short periods
		/// of time (see long lived messengers).</param>
		public void Register<TMessage>(object recipient, bool receiveDerivedMessagesToo, Action<TMessage> action, bool keepTargetAlive = false)
		{
			// Passes a null token, so this registration only hears sends that also use no token.
			Register<TMessage>(recipient, null, receiveDerivedMessagesToo, action, false);
		}

		/// <summary>
		/// Sends the specified message to all recipients that registered
		/// for this message type using one of the Register methods.
		/// </summary>
		/// <typeparam name="TMessage">The type of message that will be sent.</typeparam>
		/// <param name="message">The message to send to registered recipients.</param>
		public void Send<TMessage>(TMessage message)
		{
			// A null token selects the untokened channel, which is kept apart from every tokened
			// channel.
			Send(message, null);
		}

		/// <summary>
		/// Sends the specified message to all recipients that registered for this message.
		/// </summary>
		/// <typeparam name="TMessage">The type of message that will be sent.</typeparam>
		/// <typeparam name="TTarget">The type of the sender of the message.</typeparam>
		/// <param name="message">The message to send to registered recipients.</param>
		public void Send<TMessage, TTarget>(TMessage message)
		{
			// Uses the untokened channel and the exact static type TMessage only. Interface events
			// are not searched.
			IGlobalEvent ev = Get<TMessage>(null, false);
			if (ev != null)
			{
				// Only handlers whose recipient's runtime type is exactly TTarget are called.
				// Recipients of a subclass of TTarget do not match, because the filter compares
				// assembly-qualified names.
				ev.Raise<TMessage, TTarget>(message);
			}
		}

		/// <summary>
		/// Sends the specified message to all recipients that registered for this message.
		/// </summary>
		/// <typeparam name="TMessage">The type of message that will be sent.</typeparam>
		/// <param name="message">The message to send to registered recipients.</param>
		/// <param name="token">A token for a messaging channel. If a recipient registers
		/// using a token, and a sender sends a message using the same token, then this
		/// message will be delivered to the recipient. Other recipients who did not
		/// use a token when registering (or who used a different token) will not
		/// get the message. Similarly, messengers who did not use a token when sending
		/// the message, will not deliver it to that recipient.</param>
		public void Send<TMessage>(TMessage message, object token)
		{
			// The lookup uses the static type TMessage, not the runtime type of the message. A
			// subclass instance sent as its base type goes to the base-type event. There, only
			// handlers with ReceiveDerivedMessagesToo see it.
			IGlobalEvent ev = Get<TMessage>(token, false);
			// A missing event means nobody ever registered for this type/token pair, so the
			// message is dropped. It is not stored for offline recipients either.
			if (ev != null)
			{
				ev.Raise<TMessage>(message);
			}
		}

		/// <summary>
		/// Unregisters a messenger recipient completely. After this method
		/// is executed, the recipient will not receive any messages anymore.
		/// </summary>
		/// <param name="recipient">The recipient that must be unregistered.</param>
		public void Unregister(object recipient)
		{
			// A read lock is enough here because the dictionary itself is not changed. Each Event
			// takes its own write lock to remove its handlers.
			this._syncEvents.EnterReadLock();
			try
			{
				foreach (Event ev in this._events.Values)
				{
					// Only live handlers are removed. Offline registrations stay and will keep
					// recording until UnregisterOffline is called.
					ev.DettachAll(recipient);
				}
			}
			finally
			{
				this._syncEvents.ExitReadLock();
			}
		}

		/// <summary>
		/// Unregisters a messenger recipient for a type of message.
		/// After this method is executed, the recipient will not receive messages
		/// of type <c>TMessage</c> anymore, but will still receive other message types
		/// (if it registered for them previously).
		/// </summary>
		/// <typeparam name="TMessage">The type of message that the recipient wants
		/// to unregister from.</typeparam>
		/// <param name="recipient">The recipient that must be unregistered.</param>
		public void Unregister<TMessage>(object recipient)
		{
			Unregister<TMessage>(recipient, (object)null);
		}

		/// <summary>
		/// Unregisters a messenger recipient for a type of message.
		/// After this method is executed, the recipient will not receive messages
		/// of type <c>TMessage</c> anymore, but will still receive other message types
		/// (if it registered for them previously). Only the messages registered with
		/// the token specified will be unregistered.
		/// </summary>
		/// <typeparam name="TMessage">The type of message that the recipient wants
		/// to unregister from.</typeparam>
		/// <param name="recipient">The recipient that must be unregistered.</param>
		/// <param name="token">A token for a messaging channel. If a recipient registers
		/// using a token, and a sender sends a message using the same token, then this
		/// message will be delivered to the recipient. Other recipients who did not
		/// use a token when registering (or who used a different token) will not
		/// get the message. Similarly, messengers who did not use a token when sending
		/// the message, will not deliver it to that recipient.</param>
		public void Unregister<TMessage>(object recipient, object token)
		{
			// Every value stored in the dictionary comes from CreateEvent, so the cast to Event
			// holds for anything Get returns.
			Event ev = (Event)Get<TMessage>(token, false);
			if (ev != null)
			{
				ev.DettachAll(recipient);
			}
		}

		/// <summary>
		/// Unregisters a messenger recipient for a type of message.
		/// After this method is executed, the recipient will not receive messages
		/// of type <c>TMessage</c> anymore with the matching action, but will still 
		/// receive other message types
		/// (if it registered for them previously).
		/// </summary>
		/// <typeparam name="TMessage">The type of message that the recipient wants
		/// to unregister from.</typeparam>
		/// <param name="recipient">The recipient that must be unregistered.</param>
		/// <param name="action">The action that must be unregistered for
		/// the recipient and for the message type TMessage.</param>
		public void Unregister<TMessage>(object recipient, Action<TMessage> action)
		{
			Unregister<TMessage>(recipient, null, action);
		}

		/// <summary>
		/// Unregisters a messenger recipient for a type of message.
		/// After this method is executed, the recipient will not receive messages
		/// of type <c>TMessage</c> anymore, but will still receive other message types
		/// (if it registered for them previously). Only the messages registered with
		/// the token specified, and with the matching action, will be unregistered.
		/// </summary>
		/// <typeparam name="TMessage">The type of message that the recipient wants
		/// to unregister from.</typeparam>
		/// <param name="recipient">The recipient that must be unregistered.</param>
		/// <param name="token">A token for a messaging channel. If a recipient registers
		/// using a token, and a sender sends a message using the same token, then this
		/// message will be delivered to the recipient. Other recipients who did not
		/// use a token when registering (or who used a different token) will not
		/// get the message. Similarly, messengers who did not use a token when sending
		/// the message, will not deliver it to that recipient.</param>
		/// <param name="action">The action that must be unregistered for
		/// the recipient and for the message type TMessage.</param>
		public void Unregister<TMessage>(object recipient, object token, Action<TMessage> action)
		{
			Event ev = (Event)Get<TMessage>(token, false);
			if (ev != null)
			{
				// This handler is built only to compute lookup keys. Keys ignore the
				// derived-messages flag, so passing false still matches a handler registered with
				// true.
				Handler<TMessage> hdl = new Handler<TMessage>(recipient, false, action);
				// Dettach throws ObjectDisposedException if the recipient has already been
				// collected, because building the keys needs the live instance.
				ev.Dettach(hdl);
			}
		}

		/// <summary>
		/// Registers a messager recipient for a type of message. The action
		/// parameter will be executed when a corresponding message is sent later. 
		/// Whenever a message is sent while the recipient is not registered,
		/// the most recent message and all later messages of this type will be recorded.
		/// <para>Like a normal registration, when the recipient is registered later, the action is executed synchronously.</para>
		/// <para>Messages that are recorded, will stay recorded until the recipient will be unregistered - so also when the recipient is temporally registered.</para>
		/// </summary>
		/// <typeparam name="TMessage">The type of message that the recipient registers
		/// for.</typeparam>
		/// <param name="recipient">The recipient that will receive the messages.</param>
		/// <param name="action">The action that will be executed when a message
		/// of type TMessage is sent.</param>
		public void RegisterOffline<TMessage>(object recipient, Action<TMessage> action)
		{
			RegisterOffline<TMessage>(recipient, null, action);
		}

		/// <summary>
		/// Registers a messager recipient for a type of message. The action
		/// parameter will be executed when a corresponding message is sent later. 
		/// Whenever a message is sent while the recipient is not registered,
		/// the most recent message and all later messages of this type will be recorded.
		/// <para>Like a normal registration, when the recipient is registered later, the action is executed synchronously.</para>
		/// <para>Messages that are recorded, will stay recorded until the recipient will be unregistered - so also when the recipient is temporally registered.</para>
		/// </summary>
		/// <typeparam name="TMessage">The type of message that the recipient registers
		/// for.</typeparam>
		/// <param name="recipient">The recipient that will receive the messages.</param>
		/// <param name="token">A token for a messaging channel. If a recipient registers
		/// using a token, and a sender sends a message using the same token, then this
		/// message will be delivered to the recipient. Other recipients who did not
		/// use a token when registering (or who used a different token) will not
		/// get the message. Similarly, messengers who did not use a token when sending
		/// the message, will not deliver it to that recipient.</param>
		/// <param name="action">The action that will be executed when a message
		/// of type TMessage is sent.</param>
		public void RegisterOffline<TMessage>(object recipient, object token, Action<TMessage> action)
		{
			RegisterOffline<TMessage>(recipient, token, false, action);
		}

		/// <summary>
		/// Registers a messager recipient for a type of message. The action
		/// parameter will be executed when a corresponding message is sent later. 
		/// Whenever a message is sent while the recipient is not registered,
		/// the most recent message and all later messages of this type will be recorded.
		/// <para>Like a normal registration, when the recipient is registered later, the action is executed synchronously.</para>
		/// <para>Messages that are recorded, will stay recorded until the recipient will be unregistered - so also when the recipient is temporally registered.</para>
		/// </summary>
		/// <typeparam name="TMessage">The type of message that the recipient registers
		/// for.</typeparam>
		/// <param name="recipient">The recipient that will receive the messages.</param>
		/// <param name="token">A token for a messaging channel. If a recipient registers
		/// using a token, and a sender sends a message using the same token, then this
		/// message will be delivered to the recipient. Other recipients who did not
		/// use a token when registering (or who used a different token) will not
		/// get the message. Similarly, messengers who did not use a token when sending
		/// the message, will not deliver it to that recipient.</param>
		/// <param name="receiveDerivedMessagesToo">If is <c>true</c> then messages that are derived from the specified message type and they are send
		/// while the recipient is not registed will also be recorded (if they are derived from it).
		/// Successive a sender can also be typed different to the type of message format.</param>
		/// <param name="action">The action that will be executed when a message
		/// of type TMessage is sent.</param>
		public void RegisterOffline<TMessage>(object recipient, object token, bool receiveDerivedMessagesToo, Action<TMessage> action)
		{
			// Offline registration also creates the event. So sends of this type start being
			// recorded from this point on, even before any live handler exists.
			Event ev = (Event)Ensure<TMessage>(token);
			// The handler is used only to build the offline key and read the derived flag. It is
			// not kept after RegisterOffline returns.
			Handler<TMessage> hdl = new Handler<TMessage>(recipient, receiveDerivedMessagesToo, action);
			// Registering offline does not attach a live handler. The recipient must still call
			// Register to receive anything, and that call drains the queued messages.
			ev.RegisterOffline(hdl);
		}

		/// <summary>
		/// Registers a messager recipient for a type of message. The action
		/// parameter will be executed when a corresponding message is sent later. 
		/// Whenever a message is sent while the recipient is not registered,
		/// the most recent message and all later messages of this type will be recorded.
		/// <para>Like a normal registration, when the recipient is registered later, the action is executed synchronously.</para>
		/// <para>Messages that are recorded, will stay recorded until the recipient will be unregistered - so also when the recipient is temporally registered.</para>
		/// </summary>
		/// <typeparam name="TMessage">The type of message that the recipient registers
		/// for.</typeparam>
		/// <param name="recipient">The recipient that will receive the messages.</param>
		/// <param name="receiveDerivedMessagesToo">If is <c>true</c> then messages that are derived from the specified message type and they are send
		/// while the recipient is not registed will also be recorded (if they are derived from it).
		/// Successive a sender can also be typed different to the type of message format.</param>
		/// <param name="action">The action that will be executed when a message
		/// of type TMessage is sent.</param>
		public void RegisterOffline<TMessage>(object recipient, bool receiveDerivedMessagesToo, Action<TMessage> action)
		{
			RegisterOffline<TMessage>(recipient, null, receiveDerivedMessagesToo, action);
		}

		/// <summary>
		/// Unregisters all offline registrations of a recipient completely.
		/// After this method is executed, the recipient will not receive any messages anymore
		/// which are send while it has no registration.
		/// </summary>
		/// <param name="recipient">The recipient that must be unregistered.</param>
		public void UnregisterOffline(object recipient)
		{
			// Read lock only, for the same reason as in Unregister: each event changes its own
			// offline dictionary under its own lock.
			this._syncEvents.EnterReadLock();
			try
			{
				foreach (Event ev in this._events.Values)
				{
					ev.UnregisterAllOffline(recipient);
				}
			}
			finally
			{
				this._syncEvents.ExitReadLock();
			}
		}

		/// <summary>
		/// Unregisters an offline registration of a messenger recipient for a type of message.
		/// After this method is executed, the recipient will not receive messages
		/// of type <c>TMessage</c> anymore, which are send while it has no registration.
		/// The recipient can still receive other message types (if it registered offline for them previously).
		/// </summary>
		/// <typeparam name="TMessage">The type of message that the recipient wants
		/// to unregister from.</typeparam>
		/// <param name="recipient">The recipient that must be unregistered.</param>
		public void UnregisterOffline<TMessage>(object recipient)
		{
			UnregisterOffline<TMessage>(recipient, (object)null);
		}

		/// <summary>
		/// Unregisters an offline registration of a messenger recipient for a type of message.
		/// After this method is executed, the recipient will not receive messages
		/// of type <c>TMessage</c> anymore, which are send while it has no registration.
		/// The recipient can still receive other message types (if it registered offline for them previously).
		/// Only the messages registered with the token specified will be unregistered.
		/// </summary>
		/// <typeparam name="TMessage">The type of message that the recipient wants
		/// to unregister from.</typeparam>
		/// <param name="recipient">The recipient that must be unregistered.</param>
		/// <param name="token">A token for a messaging channel. If a recipient registers
		/// using a token, and a sender sends a message using the same token, then this
		/// message will be delivered to the recipient. Other recipients who did not
		/// use a token when registering (or who used a different token) will not
		/// get the message. Similarly, messengers who did not use a token when sending
		/// the message, will not deliver it to that recipient.</param>
		public void UnregisterOffline<TMessage>(object recipient, object token)
		{
			Event ev = (Event)Get<TMessage>(token, false);
			if (ev != null)
			{
				// Removes every offline store for this recipient on this event and drops any
				// messages still queued in them.
				ev.UnregisterAllOffline(recipient);
			}
		}

		/// <summary>
		/// Unregisters an offline registration of a messenger recipient for a type of message.
		/// After this method is executed, the recipient will not receive messages
		/// of type <c>TMessage</c> anymore with the matching action which are send while it has no registration.
		/// It will still receive other message types (if it registered offline for them previously).
		/// </summary>
		/// <typeparam name="TMessage">The type of message that the recipient wants
		/// to unregister from.</typeparam>
		/// <param name="recipient">The recipient that must be unregistered.</param>
		/// <param name="action">The action that must be unregistered for
		/// the recipient and for the message type TMessage.</param>
		public void UnregisterOffline<TMessage>(object recipient, Action<TMessage> action)
		{
			UnregisterOffline<TMessage>(recipient, null, action);
		}

		/// <summary>
		/// Unregisters an offline registration of a messenger recipient for a type of message.
		/// After this method is executed, the recipient will not receive messages
		/// of type <c>TMessage</c> anymore with the matching action which are send while it has no registration.
		/// It will still receive other message types (if it registered offline for them previously).
		/// Only the messages registered with the token specified will be unregistered.
		/// </summary>
		/// <typeparam name="TMessage">The type of message that the recipient wants
		/// to unregister from.</typeparam>
		/// <param name="recipient">The recipient that must be unregistered.</param>
		/// <param name="token">A token for a messaging channel. If a recipient registers
		/// using a token, and a sender sends a message using the same token, then this
		/// message will be delivered to the recipient. Other recipients who did not
		/// use a token when registering (or who used a different token) will not
		/// get the message. Similarly, messengers who did not use a token when sending
		/// the message, will not deliver it to that recipient.</param>
		/// <param name="action">The action that must be unregistered for
		/// the recipient and for the message type TMessage.</param>
		public void UnregisterOffline<TMessage>(object recipient, object token, Action<TMessage> action)
		{
			Event ev = (Event)Get<TMessage>(token, false);
			if (ev != null)
			{
				// As in Unregister, the handler only supplies the key. Its offline key ignores the
				// instance hash, so it matches a store registered by another instance of the same
				// type with the same action.
				Handler<TMessage> hdl = new Handler<TMessage>(recipient, false, action);
				ev.UnregisterOffline(hdl);
			}
		}

		/// <summary>
		/// Creates a new event for specified message type.</summary>
		/// <param name="key">The message type.</param>
		/// <param name="token">Token to distinguishes instances.</param>
		/// <returns>A new instance of Event.</returns>
		private Event CreateEvent(Type key, object token = null)
		{
			// Builds the closed Event<T> for the runtime Type, because the key is only known as a
			// Type here. The token is passed to the single constructor parameter.
			return (Event)Activator.CreateInstance(typeof(Event<>).MakeGenericType(key), token);
		}

		/// <summary>
		/// Destroyes the instance.</summary>
		public void Dispose()
		{
			// After Dispose every member that uses the lock or the dictionary fails, Instance
			// included.
			this._syncEvents = null;
			foreach (Event ev in this._events.Values)
			{
				ev.Dispose();
			}
			this._events.Clear();
			this._events = null;
		}

		/// <summary>
		/// Represents and save a message send or received with an attached token, to distinguishes instances.</summary>
		private sealed class EventKey : IComparable<EventKey>, IEquatable<EventKey>
		{
			/// <summary>The type of the messages.</summary>
			private Type _eventType;

			/// <summary>The token to separate the instances.</summary>
			private object _token;

			/// <summary>
			/// Gets a key for the specified message type and token.</summary>
			/// <typeparam name="TEvent">The message type.</typeparam>
			/// <param name="token">The separation token.</param>
			/// <returns>A hash key pprinsible for lookups.</returns>
			public static EventKey Get<TEvent>(object token = null)
			{
				return new EventKey { _eventType = typeof(TEvent), _token = token };
			}

			/// <summary>
			/// Gets a key for the specified message type and token.</summary>
			/// <param name="eventType">The message type.</param>
			/// <param name="token">The separation token.</param>
			/// <returns>A hash key pprinsible for lookups.</returns>
			public static EventKey Get(Type eventType, object token = null)
			{
				return new EventKey { _eventType = eventType, _token = token };
			}

			/// <summary>
			/// Compares the current object with another object of the same type.</summary>
			/// <param name="other">An object to compare with this object.</param>
			/// <returns>A value that indicates the relative order of the objects being compared.</returns>
			public int CompareTo(EventKey other)
			{
				if (other == null)
				{
					return 1;
				}

				// Keys for different types are ordered by assembly-qualified name. Two types are
				// the same key only when those names are equal.
				int result = this._eventType.AssemblyQualifiedName.CompareTo(other._eventType.AssemblyQualifiedName);
				if (result != 0)
				{
					return result;
				}

				// A null token and a non-null token never compare equal. The null-token key sorts
				// first.
				if (this._token == null ^ other._token == null)
				{
					return this._token != null ? 1 : -1;
				}
				else if (this._token != null && !this._token.Equals(other._token))
				{
					// Unequal tokens are ordered by their hash codes. Equal tokens (by Equals)
					// fall through to 0.
					return this._token.GetHashCode().CompareTo(other._token.GetHashCode());
				}

				return 0;
			}

			/// <summary>
			/// Determines whether the specified object is equal to the current object.</summary>
			/// <param name="other">The object to compare with the current object.</param>
			/// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
			public bool Equals(EventKey other)
			{
				// Equality is defined through CompareTo, so any change to the ordering also
				// changes which dictionary entries are considered the same key.
				return this.CompareTo(other) == 0;
			}

			/// <summary>
			/// Determines whether the specified System.Object is equal to the current System.Object.</summary>
			/// <param name="obj">The object to compare with the current object.</param>
			/// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
			public override bool Equals(object obj)
			{
				return obj is EventKey key ? this.Equals(key) : false;
			}

			/// <summary>Serves as the default hash function.</summary>
			/// <returns>A hash code for the current object.</returns>
			public override int GetHashCode()
			{
				// The hash uses the type's hash, combined with the token's hash when there is a
				// token. This matches CompareTo, where equal keys have the same type and
				// Equals-equal tokens.
				if (this._token == null)
					return this._eventType.GetHashCode();
				else
					return this._eventType.GetHashCode() ^ this._token.GetHashCode();
			}

			/// <summary>
			/// Returns a string that represents the current object.</summary>
			/// <returns>A string that represents the current object.</returns>
			public override string ToString()
			{
				if (this._token == null)
					return this._eventType.ToString();
				else
					return this._eventType.ToString() + " (#" + this._token.ToString() + ")";
			}
		}

		/// <summary>
		/// Represents the invokation of an action which can be dirventis by messages.</summary>
		private sealed class HandlerKey : IComparable<HandlerKey>, IEquatable<HandlerKey>
		{
			/// <summary>Hash code of the instance.</summary>
			private int _instanceKey;

			/// <summary>Type name of the instance.</summary>
			private string _instanceType;

			/// <summary>Hash code of the action.</summary>
			private int _placeKey;

			/// <summary>Type name os the action.</summary>
			private string _placeType;

			/// <summary>Indicates that also the instance shoul be used to compare hash codes.</summary>
			private bool _compareInstance;

			/// <summary>
			/// Gets a key for the combination of instance and action.</summary>
			/// <typeparam name="TMessage">The message type.</typeparam>
			/// <param name="instance">The concerned instance.</param>
			/// <param name="action">The action, that works on the instance. If the action is declared anonymous in a
			/// member of the instance, additional writing into class members will/can be done.</param>
			/// <param name="compareInstance">Indicates that also the instance shoul be used to compare hash codes.</param>
			/// <returns>A hash key prinsible for lookups.</returns>
			public static HandlerKey Get<TMessage>(object instance, Action<TMessage> action, bool compareInstance = true)
			{
				// Throws NullReferenceException if the action is null, since the method info is
				// read before anything else.
				MethodInfo method = action.GetMethodInfo();
				return new HandlerKey
				{
					_instanceType = instance?.GetType().AssemblyQualifiedName ?? "",
					_instanceKey = instance != null ? instance.GetHashCode() : 0,
					_placeType = action.Target?.ToString() + method.ToString(),
					_placeKey = (action.Target?.GetHashCode() ?? 0) ^ method.GetHashCode(),
					_compareInstance = compareInstance
				};
			}

			/// <summary>
			/// Compares the current object with another object of the same type.</summary>
			/// <param name="other">An object to compare with this object.</param>
			/// <returns>A value that indicates the relative order of the objects being compared.</returns>
			public int CompareTo(HandlerKey other)
			{
				int result;
				// Hash codes take part whenever either side is an online key. Offline keys
				// compared with each other only use the type name and the place text. So a new
				// instance of the same class using the same action text matches an older offline
				// registration.
				if (this._compareInstance || other._compareInstance)
				{
					result = this._instanceKey.CompareTo(other._instanceKey);
					if (result != 0)
						return result;
					result = this._placeKey.CompareTo(other._placeKey);
					if (result != 0)
						return result;
				}
				// Type and place text are always compared. Even online keys with equal hashes
				// differ when the recipient types differ.
				result = this._instanceType.CompareTo(other._instanceType);
				if (result != 0)
					return result;
				return this._placeType.CompareTo(other._placeType);
			}

			/// <summary>
			/// Determines whether the specified object is equal to the current object.</summary>
			/// <param name="other">The object to compare with the current object.</param>
			/// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
			public bool Equals(HandlerKey other)
			{
				return this.CompareTo(other) == 0;
			}

			/// <summary>
			/// Determines whether the specified System.Object is equal to the current System.Object.</summary>
			/// <param name="obj">The object to compare with the current object.</param>
			/// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
			public override bool Equals(object obj)
			{
				return obj is HandlerKey key ? this.Equals(key) : false;
			}

			/// <summary>Serves as the default hash function.</summary>
			/// <returns>A hash code for the current object.</returns>
			public override int GetHashCode()
			{
				// Matches CompareTo for keys with the same flag: online keys mix in the hashes,
				// offline keys only the text. Both kinds live in the same handler dictionary.
				return (this._compareInstance ? this._instanceKey ^ this._placeKey : 0) ^ this._instanceType.GetHashCode() ^ this._placeType.GetHashCode();
			}

			/// <summary>Gets a instance of Func with used to filter <see cref="HandlerKey"/> objects on the instance hash code.</summary>
			/// <param name="instance">Instance of a class that contains anonymous actions assigned to this instance.</param>
			/// <returns>Searcher instance.</returns>
			public static Func<HandlerKey, bool> GetInstanceSearcher(object instance)
			{
				// Matches on the stored instance hash only. A null instance matches keys whose
				// recipient was null, which were stored with hash 0.
				int instanceKey = instance != null ? instance.GetHashCode() : 0;
				return key => key._instanceKey == instanceKey;
			}

			/// <summary>Gets a instance of Func with used to filter <see cref="HandlerKey"/> objects on the instance type of the <typeparam name="TTarget">specified parameter</typeparam>.</summary>
			/// <returns>Searcher instance.</returns>
			public static Func<HandlerKey, bool> GetTypeSearcher<TTarget>()
			{
				// Matches on the exact assembly-qualified name of the recipient type, so a
				// recipient of a derived type does not match.
				string instanceKey = typeof(TTarget).AssemblyQualifiedName;
				return key => key._instanceType == instanceKey;
			}
		}

		/// <summary>
		/// Represents the invokation of an action which can be dirventis by messages.</summary>
		private abstract class Handler : IDisposable
		{
			/// <summary>The assigned instance that performs the action.</summary>
			protected WeakReference<object> _recipient;

			/// <summary>
			/// Gets whether the instance that calls the action is disposed.</summary>
			public abstract bool Disposed { get; }

			/// <summary>
			/// Gets whether also derivied messages should be received by the action.</summary>
			public bool ReceiveDerivedMessagesToo { get; private set; }

			/// <summary>
			/// Protected constructor.</summary>
			/// <param name="recipient">Assigned instance that performs the action.</param>
			/// <param name="receiveDerivedMessagesToo">Indicating whether also derivied messages should be received by the action.</param>
			protected Handler(object recipient, bool receiveDerivedMessagesToo)
			{
				// The weak reference lets the recipient be collected while still registered.
				// Nothing here keeps it alive.
				this._recipient = new WeakReference<object>(recipient);
				this.ReceiveDerivedMessagesToo = receiveDerivedMessagesToo;
			}

			/// <summary>
			/// Gets the instance.</summary>
			/// <param name="trow">Determines whether an exception should be thrown, if the instance is disposed. Otherwise a null value will be returned.</param>
			/// <returns>The instance of the object.</returns>
			/// <exception cref="ObjectDisposedException"/>
			protected object GetInstance(bool trow = true)
			{
				object instance = null;
				// With trow false, a collected recipient gives null instead of an exception. A
				// handler that was already disposed (_recipient null) returns null and never
				// throws.
				if (this._recipient != null && !this._recipient.TryGetTarget(out instance) && trow)
				{
					throw new ObjectDisposedException("Object instance");
				}
				return instance;
			}

			/// <summary>Gets a instance of Func with used to filter <see cref="Handler"/> objects on the instance.</summary>
			/// <param name="instance">Instance of a class that contains anonymous actions assigned to this instance.</param>
			/// <returns>Searcher instance.</returns>
			public static Func<Handler, bool> GetInstanceSearcher(object instance)
			{
				// True when the live recipient equals the given instance. When the recipient is
				// gone, it is true only if the given instance is null.
				return h => (h.GetInstance(false)?.Equals(instance)) ?? instance == null;
			}

			/// <summary>
			/// Sends the actions the specified object as the argument.</summary>
			/// <param name="msg">The message that is sent by notification.</param>
			public abstract void Send(object msg);

			/// <summary>
			/// Gets the key for the offline message registration.</summary>
			/// <returns>A <see cref="HandlerKey"/> based on the instance and action without compare the hash code of the instance.</returns>
			public abstract HandlerKey GetOfflineKey();

			/// <summary>
			/// Gets the key for online messages notifications.</summary>
			/// <returns>A <see cref="HandlerKey"/> based on the instance and action with compare also the hash code of the instance.</returns>
			public abstract HandlerKey GetOnlineKey();

			/// <summary>
			/// Destroys the instance.</summary>
			public virtual void Dispose()
			{
				this._recipient = null;
			}
		}

		/// <summary>
		/// Represents the invokation of an action which can be dirventis by messages.</summary>
		/// <typeparam name="TMessage">Message type that the action takes as a parameter.</typeparam>
		private sealed class Handler<TMessage> : Handler
		{
			/// <summary>The action that executed when the message is sent.</summary>
			private Action<TMessage> _action;

			/// <summary>The method of an action bound to the recipient itself.</summary>
			private MethodInfo _method;

			/// <summary>
			/// Gets whether the instance that calls the action is disposed.</summary>
			public override bool Disposed
			{
				get
				{
					object instance;
					// A disposed handler (_recipient null) and a handler whose recipient was
					// collected both count as Disposed.
					return this._recipient == null || !this._recipient.TryGetTarget(out instance);
				}
			}

			/// <summary>
			/// Constructor.</summary>
			/// <param name="recipient">Assigned instance that performs the action.</param>
			/// <param name="receiveDerivedMessagesToo">Indicating whether also derivied messages should be received by the action.</param>
			/// <param name="action">The action that executed when the message is sent.</param>
			public Handler(object recipient, bool receiveDerivedMessagesToo, Action<TMessage> action)
				: base(recipient, receiveDerivedMessagesToo)
			{
				// An action bound to the recipient itself is kept as its method only, so the
				// recipient stays collectable.
				if (action != null && action.Target != null && ReferenceEquals(action.Target, recipient))
					this._method = action.GetMethodInfo();
				else
					this._action = action;
			}

			/// <summary>
			/// Sends the actions the specified object as the argument.</summary>
			/// <param name="msg">The message that is sent by notification.</param>
			/// <exception cref="ArgumentException">If message is not of type TMessage.</exception>
			public override void Send(object msg)
			{
				// Without the derived flag, the runtime type must equal TMessage exactly. With it,
				// any TMessage-compatible object is accepted. Anything else throws instead of
				// being ignored.
				if (this.ReceiveDerivedMessagesToo ? !(msg is TMessage) : msg.GetType() != typeof(TMessage))
				{
					throw new ArgumentException("Invalid message type");
				}
				// GetAction throws ObjectDisposedException if the recipient was collected between
				// the Disposed check and this call.
				this.GetAction().Invoke((TMessage)msg);
			}

			/// <summary>
			/// Gets the key for the offline message registration.</summary>
			/// <returns>A <see cref="HandlerKey"/> based on the instance and action without compare the hash code of the instance.</returns>
			public override HandlerKey GetOfflineKey()
			{
				// Throws ObjectDisposedException when the recipient is gone. Callers that build
				// keys must do so while the recipient is still reachable.
				return HandlerKey.Get(this.GetInstance(), this.GetAction(), false);
			}

			/// <summary>
			/// Gets the key for online messages notifications.</summary>
			/// <returns>A <see cref="HandlerKey"/> based on the instance and action with compare also the hash code of the instance.</returns>
			public override HandlerKey GetOnlineKey()
			{
				return HandlerKey.Get(this.GetInstance(), this.GetAction(), true);
			}

			/// <summary>
			/// Gets the action.</summary>
			/// <returns>The action that executed when the message is sent.</returns>
			/// <exception cref="ObjectDisposedException">If the instance a are disposed.</exception>
			private Action<TMessage> GetAction()
			{
				object instance = null;
				if (this._recipient != null && !this._recipient.TryGetTarget(out instance))
				{
					throw new ObjectDisposedException("Object instance");
				}
				if (this._method != null && instance != null)
				{
					return (Action<TMessage>)this._method.CreateDelegate(typeof(Action<TMessage>), instance);
				}
				return this._action;
			}

			/// <summary>
			/// Destoyes the instance.</summary>
			public override void Dispose()
			{
				this._action = null;
				base.Dispose();
			}
		}

		/// <summary>
		/// Represents notification queue for a message type, that was send or beeing received under the same token.</summary>
		private abstract class Event : IGlobalEvent, IDisposable
		{
			/// <summary>The private token to seperate the message instances between other senders.</summary>
			protected object _token;

			/// <summary>Type of all supported messages.</summary>
			private Type _msgType;

			/// <summary>TypeInfo of @_msgType.</summary>
			private TypeInfo _msgTypeInfo;

			/// <summary>
			/// Constructor.</summary>
			/// <param name="token">The private token to seperate the message instances between other senders.</param>
			/// <param name="msgType">Type of all supported messages.</param>
			protected Event(object token, Type msgType)
			{
				this._token = token;
				this._msgType = msgType;
				this._msgTypeInfo = msgType.GetTypeInfo();
			}

			/// <summary>Sync stuff.</summary>
			private ReaderWriterLockSlim _sync = new ReaderWriterLockSlim();

			/// <summary>Registered per dispose offline notifications.</summary>
			private Dictionary<HandlerKey, OfflineStore> _offlineRegistration = new Dictionary<HandlerKey, OfflineStore>();

			/// <summary>Registered per dispose online notifications.</summary>
			private Dictionary<HandlerKey, Handler> _handlers = new Dictionary<HandlerKey, Handler>();

			/// <summary>
			/// Checks that the specified message is of the same type as the created event.</summary>
			/// <param name="message">The message instance.</param>
			/// <returns>True - if this event supports the message; otherwise, false.</returns>
			/// <exception cref="ArgumentException">If the message does not fit.</exception>
			public abstract bool CheckArg(object message);

			/// <summary>
			/// Checks that all messages of the specified type are supported by this event.</summary>
			/// <typeparam name="TMessage">Type of message.</typeparam>
			/// <returns>True - if this event supports the message; otherwise, false.</returns>
			public virtual bool CheckArg<TMessage>()
			{
				// True when TMessage can be assigned to the event's type, for example a subclass
				// of it or an implementing class.
				return this._msgTypeInfo.IsAssignableFrom(typeof(TMessage).GetTypeInfo());
			}

			/// <summary>
			/// Notification about an new message.</summary>
			/// <typeparam name="TMessage">The type of message.</typeparam>
			/// <param name="message">The message instance.</param>
			/// <exception cref="ArgumentException">If the message is unsupported.</exception>
			public virtual void Raise<TMessage>(TMessage message)
			{
				this.CheckArg(message);
				// Compares the runtime type with the event's type. A subclass message reaches only
				// handlers and stores that opted into derived messages.
				bool sameType = message.GetType() == this._msgType;

				List<Handler> targets;
				this._sync.EnterReadLock();
				try
				{
					// Online messages are collected here and sent after the lock is released, so a
					// handler may call back into the hub.
					targets = this._handlers.Values
						.Where(x => !x.Disposed && (x.ReceiveDerivedMessagesToo || sameType))
						.ToList();

					// Offline messages.
					foreach(var h in this._offlineRegistration.Where(x => !this._handlers.ContainsKey(x.Key) || this._handlers[x.Key].Disposed))
					{
						if (h.Value.StoreDerived || sameType)
							h.Value.Save(message);
					}
				}
				finally
				{
					this._sync.ExitReadLock();
				}

				foreach (var h in targets)
				{
					h.Send(message);
				}
			}

			/// <summary>
			/// Notification about an new message.</summary>
			/// <typeparam name="TMessage">The type of message.</typeparam>
			/// <typeparam name="TTarget">The expected type of the notification source.</typeparam>
			/// <param name="message">The message instance.</param>
			/// <exception cref="ArgumentException">If the message is unsupported.</exception>
			public virtual void Raise<TMessage, TTarget>(TMessage message)
			{
				this.CheckArg(message);
				bool sameType = message.GetType() == this._msgType;

				List<Handler> targets;
				this._sync.EnterReadLock();
				try
				{
					//search for associated instances
					var filter = HandlerKey.GetTypeSearcher<TTarget>();

					// Online messages are collected here and sent after the lock is released, so a
					// handler may call back into the hub.
					targets = this._handlers
						.Where(x => !x.Value.Disposed && filter(x.Key) && (x.Value.ReceiveDerivedMessagesToo || sameType))
						.Select(x => x.Value)
						.ToList();

					// Offline messages.
					foreach (var h in this._offlineRegistration.Where(x => !this._handlers.ContainsKey(x.Key) && filter(x.Key)))
					{
						if (h.Value.StoreDerived || sameType)
							h.Value.Save(message);
					}
				}
				finally
				{
					this._sync.ExitReadLock();
				}

				foreach (var h in targets)
				{
					h.Send(message);
				}
			}

			/// <summary>
			/// Registers the handler to recieve an unnotified message.</summary>
			/// <param name="handler">Action handler.</param>
			public void RegisterOffline(Handler handler)
			{
				this._sync.EnterUpgradeableReadLock();
				try
				{
					// The offline key ignores the instance hash. So the queue survives the
					// recipient and is picked up by any later recipient of the same type with the
					// same action text.
					var key = handler.GetOfflineKey();
					// A repeat registration keeps the existing store, its queued messages and its
					// original derived flag.
					if (!this._offlineRegistration.ContainsKey(key))
					{
						this._sync.EnterWriteLock();
						try
						{
							this._offlineRegistration.Add(key, new OfflineStore(handler.ReceiveDerivedMessagesToo));
						}
						finally
						{
							this._sync.ExitWriteLock();
						}
					}
				}
				finally
				{
					this._sync.ExitUpgradeableReadLock();
				}
			}

			/// <summary>
			/// Unregisters the handler.</summary>
			/// <param name="handler">Action handler.</param>
			public void UnregisterOffline(Handler handler)
			{
				this._sync.EnterUpgradeableReadLock();
				try
				{
					var key = handler.GetOfflineKey();
					if (this._offlineRegistration.ContainsKey(key))
					{
						this._sync.EnterWriteLock();
						try
						{
							// Queued messages are cleared before the store is removed. They are
							// never delivered.
							this._offlineRegistration[key].Dispose();
							this._offlineRegistration.Remove(key);
						}
						finally
						{
							this._sync.ExitWriteLock();
						}
					}
				}
				finally
				{
					this._sync.ExitUpgradeableReadLock();
				}
			}

			/// <summary>
			/// Unregisters all actions for an instance.</summary>
			/// <param name="instance">An object instance.</param>
			public void UnregisterAllOffline(object instance)
			{
				this._sync.EnterUpgradeableReadLock();
				try
				{
					// Finds stores by the instance hash recorded at registration time. A new
					// instance of the same class has another hash and does not remove the old
					// store.
					var searcher = HandlerKey.GetInstanceSearcher(instance);
					var keys = this._offlineRegistration
						.Where(x => searcher(x.Key))
						.Select(x => x.Key)
						.ToList();

					// The keys are collected before the write lock is taken, because the
					// dictionary cannot be changed while it is being enumerated.
					this._sync.EnterWriteLock();
					try
					{
						foreach (var k in keys)
						{
							this._offlineRegistration[k].Dispose();
							this._offlineRegistration.Remove(k);
						}
					}
					finally
					{
						this._sync.ExitWriteLock();
					}
				}
				finally
				{
					this._sync.ExitUpgradeableReadLock();
				}
			}

			/// <summary>
			/// Registers the handler.</summary>
			/// <param name="handler">Action handler.</param>
			public void Attach(Handler handler)
			{
				this._sync.EnterUpgradeableReadLock();
				try
				{
					// Both keys are built up front. Either call throws ObjectDisposedException if
					// the recipient is already gone.
					var offlineKey = handler.GetOfflineKey();
					var onlineKey = handler.GetOnlineKey();
					// When an offline store exists and no live handler of another recipient holds
					// the offline key, the handler is stored under the offline key.
					// This is what links it to the queue, and what stops recording while it lives.
					// Dettach has to make the same choice to find it again.
					bool useOfflineKey = this._offlineRegistration.ContainsKey(offlineKey)
						&& (!this._handlers.TryGetValue(offlineKey, out Handler held) || held.Disposed || held.GetOnlineKey().Equals(onlineKey));
					// A live handler already under that key is kept and the new one is dropped. A
					// handler whose recipient was collected is replaced.
					if (!this._handlers.TryGetValue(useOfflineKey ? offlineKey : onlineKey, out Handler existing) || existing.Disposed)
					{
						// Add the handler.
						this._sync.EnterWriteLock();
						try
						{
							//Attach new action.
							this._handlers.Remove(useOfflineKey ? offlineKey : onlineKey);
							this._handlers.Add(useOfflineKey ? offlineKey : onlineKey, handler);

							//Deliver all offline messages.
							if (useOfflineKey)
							{
								var store = this._offlineRegistration[offlineKey];
								// Queued messages are delivered synchronously, in send order,
								// inside the write lock, before Attach returns. The handler must
								// not call back into this event.
								while (store.HasMessages)
								{
									var obj = store.Get();
									// Messages that fail the type check are still taken off the
									// queue, so they are lost rather than kept for a later
									// handler.
									if (obj.GetType() == this._msgType || handler.ReceiveDerivedMessagesToo)
										handler.Send(obj);
								}
							}

							//Clean old entries.
							var unused = this._handlers
								.Where(x => x.Value.Disposed)
								.Select(x => x.Key)
								.ToList();
							foreach (var s in unused)
							{
								this._handlers.Remove(s);
							}
						}
						finally
						{
							this._sync.ExitWriteLock();
						}
					}
				}
				finally
				{
					this._sync.ExitUpgradeableReadLock();
				}
			}

			/// <summary>
			/// Unregisters the handler.</summary>
			/// <param name="handler">Action handler.</param>
			public void Dettach(Handler handler)
			{
				this._sync.EnterUpgradeableReadLock();
				try
				{
					var offlineKey = handler.GetOfflineKey();
					var onlineKey = handler.GetOnlineKey();
					// Uses the offline key only when the handler stored there belongs to this
					// recipient and action, matching the choice made by Attach.
					bool useOfflineKey = this._offlineRegistration.ContainsKey(offlineKey)
						&& this._handlers.TryGetValue(offlineKey, out Handler held)
						&& !held.Disposed && held.GetOnlineKey().Equals(onlineKey);
					if (this._handlers.ContainsKey(useOfflineKey ? offlineKey : onlineKey))
					{
						//Find unused actions.
						var unused = this._handlers
							.Where(x => x.Value.Disposed)
							.Select(x => x.Key)
							.Union(new[] { useOfflineKey ? offlineKey : onlineKey })
							.ToList();
						this._sync.EnterWriteLock();
						try
						{
							foreach(var d in unused)
							{
								this._handlers.Remove(d);
							}
						}
						finally
						{
							this._sync.ExitWriteLock();
						}
					}
				}
				finally
				{
					this._sync.ExitUpgradeableReadLock();
				}
			}

			/// <summary>
			/// Unregisters all actions for an instance.</summary>
			/// <param name="instance">An object instance.</param>
			public void DettachAll(object instance)
			{
				this._sync.EnterUpgradeableReadLock();
				try
				{
					var searcher = HandlerKey.GetInstanceSearcher(instance);
					// Matches by the instance hash in the key, and also sweeps handlers whose
					// recipient was collected.
					var keys = this._handlers
						.Where(x => searcher(x.Key) || x.Value.Disposed)
						.Select(x => x.Key)
						.ToList();

					this._sync.EnterWriteLock();
					try
					{
						foreach (var k in keys)
						{
							this._handlers.Remove(k);
						}
					}
					finally
					{
						this._sync.ExitWriteLock();
					}
				}
				finally
				{
					this._sync.ExitUpgradeableReadLock();
				}
			}

			/// <summary>
			/// Destroys the instance.</summary>
			public void Dispose()
			{
				// After Dispose the lock is null, and any further call on this event throws
				// NullReferenceException.
				this._token = null;
				this._msgType = null;
				this._msgTypeInfo = null;

				this._sync = null;
				foreach (var offlineStore in this._offlineRegistration.Values)
				{
					offlineStore.Dispose();
				}
				this._offlineRegistration.Clear();
				this._offlineRegistration = null;

				foreach (var actionc in this._handlers.Values)
				{
					actionc.Dispose();
				}
				this._handlers.Clear();
				this._handlers = null;
			}

			/// <summary>
			/// Container for messages that are send while the notification was offline.</summary>
			private sealed class OfflineStore : IDisposable
			{
				/// <summary>Sync stuff.</summary>
				private object sync = new object();

				/// <summary>Offline messages.</summary>
				private Queue<object> _messages = new Queue<object>();

				/// <summary>Gets whether also messages should be recorded that are child of the notofication message.</summary>
				public bool StoreDerived { get; private set; }

				/// <summary>
				/// Gets whether there are any messages anymore.</summary>
				public bool HasMessages { get { return this._messages.Count > 0; } }

				/// <summary>
				/// Constructor.</summary>
				/// <param name="store">Indicating whether also messages should be recorded that are child of the notofication message.</param>
				public OfflineStore(bool store)
				{
					this.StoreDerived = store;
				}

				/// <summary>
				/// Save a message.</summary>
				/// <param name="message">A message object.</param>
				public void Save(object message)
				{
					lock (this.sync)
					{
						this._messages.Enqueue(message);
					}
				}

				/// <summary>
				/// Gets the next notification message.</summary>
				/// <returns>The last unretrieved message.</returns>
				public object Get()
				{
					// Checks without the lock first so an empty queue returns at once. The check
					// is repeated under the lock because another thread may have taken the last
					// message.
					if (this.HasMessages)
					{
						lock (this.sync)
						{
							if (this.HasMessages)
							{
								return this._messages.Dequeue();
							}
						}
					}

					// Returns null when the queue is empty. A stored null message cannot be told
					// apart from "no message".
					return null;
				}

				/// <summary>Destoyes the instance.</summary>
				public void Dispose()
				{
					this._messages.Clear();
				}
			}
		}

		/// <summary>
		/// Represents notification queue for a message type, that was send or beeing received under the same token.</summary>
		/// <typeparam name="TMessage">Type of all supported messages.</typeparam>
		private sealed class Event<TMessage> : Event
		{
			/// <summary>
			/// Constructor.</summary>
			/// <param name="token">The private token to seperate the message instances between other senders.</param>
			public Event(object token) : base(token, typeof(TMessage)) { }

			/// <summary>
			/// Checks that the specified message is of the same type as the created event.</summary>
			/// <param name="message">The message instance.</param>
			/// <returns>True - if this event supports the message; otherwise, false.</returns>
			/// <exception cref="ArgumentException">If the message does not fit.</exception>
			public override bool CheckArg(object message)
			{
				// Unlike the base CheckArg<TMessage>, this tests the runtime object. A null
				// message gives false.
				return message is TMessage;
			}
		}
	}
}
