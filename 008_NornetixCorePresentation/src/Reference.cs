using System;

namespace Nornetix.Core.Presentation
{
    /// <summary>
    /// Reads and writes a value kept elsewhere, so the holder always sees its current state.
    /// </summary>
    public class Reference<T>
    {
        private readonly Func<T> _get;
        private readonly Action<T> _set;

        public Reference(Func<T> get, Action<T> set = null)
        {
            _get = get;
            _set = set;
        }

        public T Value
        {
            get => _get();
            set => _set(value);
        }
    }
}
