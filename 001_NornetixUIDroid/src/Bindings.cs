using System.Collections;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Helpers;

namespace Nornetix.UI.Droid
{
    /// <summary>
    /// A binding of the app's own kind, detached when its view goes.
    /// </summary>
    public interface IBinding
    {
        void Detach();
    }

    /// <summary>
    /// The bindings of one view or screen: MvvmLight bindings and IBinding alike. Clear detaches
    /// them all.
    /// </summary>
    public class Bindings : IEnumerable<object>
    {
        private readonly List<object> items = new List<object>();

        public void Add(Binding binding) => items.Add(binding);

        public void Add(IBinding binding) => items.Add(binding);

        public void Add(IEnumerable<Binding> bindings) => items.AddRange(bindings);

        public void Add(IEnumerable<IBinding> bindings) => items.AddRange(bindings);

        public void Add(params Binding[] bindings) => items.AddRange(bindings);

        public void Add(params IBinding[] bindings) => items.AddRange(bindings);

        public void Clear()
        {
            foreach (var item in items)
            {
                if (item is Binding binding)
                {
                    binding.Detach();
                }
                else
                {
                    ((IBinding)item).Detach();
                }
            }

            items.Clear();
        }

        public IEnumerator<object> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// A binding that binds nothing.
    /// </summary>
    public class EmptyBinding : IBinding
    {
        public static EmptyBinding Instance { get; } = new EmptyBinding();

        public void Detach()
        {
        }
    }

    /// <summary>
    /// A binding whose detaching is the given action.
    /// </summary>
    public class GenericBinding : IBinding
    {
        private readonly Action detach;

        public GenericBinding(Action detach)
        {
            this.detach = detach;
        }

        public void Detach() => detach();
    }
}
