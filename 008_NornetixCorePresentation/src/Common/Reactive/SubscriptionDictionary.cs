/*
 * Creates one subject per key on first use. The indexer returns the stored subject, or makes one
 * with the factory, stores it and returns it, so every later lookup of that key gets the same
 * subject.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Common.Reactive
{
	public class SubscriptionDictionary<TKey, TValue>
	{
		private readonly Dictionary<TKey, ISubject<TValue>> subjects = new Dictionary<TKey, ISubject<TValue>>();
		private readonly Func<ISubject<TValue>> create;
		public SubscriptionDictionary(Func<ISubject<TValue>> create)
		{
			this.create = create;
		}
		public ISubject<TValue> this[TKey key]
		{
			get
			{
				if (subjects.TryGetValue(key, out var subject))
				{
					return subject;
				}
				else
				{
					subjects[key] = create();
					return subjects[key];
				}
			}
		}
	}
}
