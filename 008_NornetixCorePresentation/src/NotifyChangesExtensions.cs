using GalaSoft.MvvmLight;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Nornetix.Core.Presentation
{
	/// <summary>
	/// The extension which maps INotifyPropertyChanged implementation to Observable
	/// </summary>
	public static class NotifyPropertyChangedExtensions
	{
		/// <summary>
		/// Invokes the action whenever the property with the given name changes.
		/// </summary>
		public static void ObserveChange(this INotifyPropertyChanged source, string name, Action action)
		{
			// The handler is never removed, so it lives as long as the source and keeps the action
			// and its captures reachable from it.
			source.PropertyChanged += delegate(object sender, PropertyChangedEventArgs args)
			{
				if (args.PropertyName == name)
				{
					action();
				}
			};
		}

		/// <summary>
		/// Invokes the action whenever the property selected by the expression changes.
		/// </summary>
		public static void ObserveChange<TSource, TProperty>(this TSource source, Expression<Func<TSource, TProperty>> propertyExpression, Action action)
			where TSource : INotifyPropertyChanged
		{
			// Only a plain member access such as x => x.Name is supported; any other body makes
			// memberExpression or propertyInfo null and the next line throws.
			var memberExpression = propertyExpression.Body as MemberExpression;
			var propertyInfo = memberExpression.Member as System.Reflection.PropertyInfo;

			ObserveChange(source, propertyInfo.Name, action);
		}

		/// <summary>
		/// Wraps INotifyPropertyChanged implementation into an observable sequence
		/// that notifies about the property value changes.
		/// </summary>
		public static IObservable<TProperty> ObserveProperty<TSource, TProperty>(this TSource source, Expression<Func<TSource, TProperty>> propertyExpression, bool observeInitialValue = true)
			where TSource : INotifyPropertyChanged
		{
			var memberExpression = propertyExpression.Body as MemberExpression;
			var propertyInfo = memberExpression.Member as System.Reflection.PropertyInfo;

			var propertyName = propertyInfo.Name;

			return Observable.Create<TProperty>(
				o =>
				{
					// The getter is compiled once per subscription, so each subscriber pays the
					// compile cost but later reads are direct calls.
					var get = propertyExpression.Compile();
					if (observeInitialValue)
					{
						// With observeInitialValue the current value is pushed synchronously
						// during Subscribe, before any change has happened.
						o.OnNext(get(source));
					}

					PropertyChangedEventHandler propertyChangedHandler = delegate(object sender, PropertyChangedEventArgs args)
					{
						// Only the exact name matches; a change raised with a null or empty name
						// is not forwarded.
						if (args.PropertyName == propertyName)
						{
							o.OnNext(get(source));
						}
					};
					source.PropertyChanged += propertyChangedHandler;

					// Disposing the subscription detaches the handler, which is the only way this
					// overload releases the source.
					return Disposable.Create(() =>
					{
						source.PropertyChanged -= propertyChangedHandler;
					});
				});
		}
	}

	/// <summary>
	/// The extension which maps NotifyCollectionChanged implementation to Observable.
	/// </summary>
	public static class NotifyCollectionChangedExtensions
	{
		/// <summary>
		/// Wraps INotifyCollectionChanged implementation into an observable sequence
		/// that notifies about the collection changes.
		/// </summary>
		/// <param name="source">Source with collection</param>
		/// <returns>Observable sequence notifying about collection changes</returns>
		public static IObservable<NotifyCollectionChangedEventArgs> ObserveCollectionChange(this INotifyCollectionChanged source)
		{
			return Observable.FromEvent<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>
				(
					handler =>
					{
						// The sender is dropped, so subscribers only see the event args.
						return (s, e) => handler(e);
					},
					h => source.CollectionChanged += h,
					h => source.CollectionChanged -= h
				);
		}
	}

	/// <summary>
	/// The extension which allows adding multiple disposables to CompositeDisposable on a single line
	/// </summary>
	public static class CompositeDisposableExtensions
	{
		/// <summary>
		/// Adds disposables to underlying CompositeDisposable
		/// </summary>
		/// <param name="disposable">Disposable to add an item to</param>
		/// <param name="disposables">Disposables to add</param>
		public static void Add(this CompositeDisposable disposable, params IDisposable[] disposables)
		{
			// Items are added in argument order; passing a null array throws before any item is
			// added.
			foreach (var item in disposables)
			{
				disposable.Add(item);
			}
		}
	}
}
