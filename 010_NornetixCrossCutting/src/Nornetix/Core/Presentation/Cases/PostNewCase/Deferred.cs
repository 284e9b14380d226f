using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    /// <summary>
    /// A value computed by the given function each time it is read.
    /// </summary>
    public class Deferred<T> : IScalar<T>
    {
        private readonly Func<T> value;

        public Deferred(Func<T> value)
        {
            this.value = value;
        }

        public T Value => value();

        public Cached<T> Cached() => new(this);
    }
}
