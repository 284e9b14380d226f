/*
 * Defines a minimal enumerable list that supports adding and removing. It also provides a nested
 * abstract Decorator that passes enumeration, Add and Remove through to a wrapped list. Subclasses
 * override Add or Remove to add behaviour around the origin.
 */
using System.Collections;
using System.Collections.Generic;

namespace Nornetix.CrossCutting.Data.SimpleList
{
    public interface ISimpleList<T> : 
        IEnumerable<T>,
        IAbleToAddAndRemove<T>
    {
        public abstract class Decorator : ISimpleList<T>
        {
            private readonly ISimpleList<T> origin;

            public Decorator(ISimpleList<T> origin)
            {
                this.origin = origin;
            }

            public IEnumerator<T> GetEnumerator()
            {
                return origin.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                // The non-generic enumerator reuses the generic one, so both kinds of enumeration
                // reach the origin.
                return GetEnumerator();
            }

            public virtual void Add(T item)
            {
                origin.Add(item);
            }

            public virtual void Remove(T item)
            {
                origin.Remove(item);
            }
        }
    }
}
