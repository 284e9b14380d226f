/*
 * Caches a value computed from a notifying source and keeps it current. The value is computed once
 * in the constructor. After that it is recomputed only when the source raises PropertyChanged for
 * one of the listed names, and the changed callback runs only when the new value differs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Nornetix.Core.Presentation
{
    public class CalculatedProperty<TSource, TProperty>
        where TSource : INotifyPropertyChanged
    {
        private readonly TSource _source;
        private readonly IList<string> _properties;
        private readonly Func<TSource, TProperty> _calculate;
        private readonly Action<TSource> _changed;

        public CalculatedProperty(TSource source, IList<string> properties, Func<TSource, TProperty> calculate, Action<TSource> changed)
        {
            _source = source;
            _properties = properties;
            _calculate = calculate;
            _changed = changed;

            Value = _calculate(source);
            source.PropertyChanged += (sender, args) =>
            {
                if (_properties.Contains(args.PropertyName))
                {
                    var newValue = _calculate(source);
                    // object.Equals handles nulls and boxed values, so recomputing 3 when Value is
                    // already 3 leaves Value alone and skips _changed.
                    if (!Equals(newValue, Value))
                    {
                        Value = newValue;
                        _changed(source);
                    }
                }
            };
        }

        public TProperty Value { get; private set; }
    }
}
