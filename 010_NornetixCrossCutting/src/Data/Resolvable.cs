/*
 * Pairs a value with a condition that is evaluated afresh each time IsResolved is read, so one
 * instance can switch between resolved and unresolved as state changes. Value is exposed as object
 * so callers can read it through IResolvable without knowing T.
 */
using System;

namespace Nornetix.CrossCutting.Data
{
    public class Resolvable<T> : IResolvable
    {
        private readonly Func<bool> condition;

        public Resolvable(T item, Func<bool> condition)
        {
            this.condition = condition;
            Value = item;
        }

        public bool IsResolved => condition();
        public object Value { get; }
    }
}
