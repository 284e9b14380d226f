/*
 * Holds plain items and Resolvable wrappers in one list and, while enumerating, yields plain items
 * as they are and wrapped ones only when their condition is true at that moment. The three Add
 * overloads let collection-initializer syntax accept an item, a Resolvable or a (value, when)
 * tuple.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.CrossCutting.Data
{
    public class ConditionalEnumerableV2<T> : IEnumerable<T>
    {
        /// <summary>
        /// Typed as object because entries are either T or Resolvable of a subtype of T.
        /// </summary>
        private readonly List<object> items = new List<object>();

        public void Add(T item)
        {
            items.Add(item);
        }

        public void Add<TItem>(Resolvable<TItem> item) where TItem : T
        {
            items.Add(item);
        }

        public void Add<TItem>((TItem value, Func<bool> when) parameters) where TItem : T
        {
            items.Add(new Resolvable<TItem>(parameters.value, parameters.when));
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (object item in items)
            {
                // Entries are told apart by the IResolvable interface; a plain T that itself
                // implements IResolvable is treated as a wrapper, and its condition is evaluated
                // on every enumeration.
                if (item is IResolvable resolvable)
                {
                    if (resolvable.IsResolved)
                    {
                        yield return resolvable.Value.CastTo<T>();
                    }
                }
                else
                {
                    yield return item.CastTo<T>();
                }
            }
        }
    }
}
