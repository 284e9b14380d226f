/*
 * Holds a single value and reports each effective change by raising Changed first and
 * PropertyChanged for Value after it. GenericValueContainer delegates storage to a getter and a
 * setter callback. SimpleValueContainer stores the value and uses an equality comparer to skip
 * writes that change nothing. ManualValueContainer ignores assignments to Value and changes only
 * through Set; its payload members read and write the field without raising events. Payload<T> is
 * a plain settable wrapper for one value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight;

namespace Nornetix.Core.Presentation.Common
{
    public class Payload<T> : IPayload
    {
        public Payload()
        {
            
        }
        
        public Payload(T value)
        {
            Value = value;
        }
        
        public T Value { get; set; }
    }

    /// <summary>
    /// The getter runs on every read and nothing is cached, so Value reflects whatever the callback
    /// returns at that moment.
    /// </summary>
    public class GenericValueContainer<T> : IValueContainer<T>, INotifyPropertyChanged
    {
        private readonly Func<T> _getter;
        private readonly Func<T, bool> _setter;
        public event EventHandler<T>? Changed;
        
        public GenericValueContainer(Func<T> getter, Func<T, bool> setter)
        {
            _getter = getter;
            _setter = setter;
        }

        public T Value
        {
            get => _getter();
            set
            {
                // The setter callback reports whether anything changed, and events fire only when
                // it returns true, so a callback that always returns false keeps listeners silent.
                var changed = _setter(value);
                if (changed)
                {
                    OnChange(value);
                }
            }
        }

        /// <summary>
        /// Typed Changed handlers run before PropertyChanged, so bindings refresh after code
        /// listeners have seen the new value.
        /// </summary>
        protected void OnChange(T value)
        {
            Changed?.Invoke(this, value);
            OnPropertyChanged(nameof(Value));
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    public class SimpleValueContainer<T> : IValueContainer<T>, INotifyPropertyChanged
    {
        private T _value;
        private readonly IEqualityComparer<T> _comparer;

        public SimpleValueContainer(T value)
            : this(value, EqualityComparer<T>.Default)
        {
        }
        
        public SimpleValueContainer(T value, IEqualityComparer<T> comparer)
        {
            _value = value;
            _comparer = comparer;
        }
        
        public event EventHandler<T>? Changed;

        public T Value
        {
            get => _value;
            set
            {
                // With the default comparer, setting 5 over 5 neither stores anything nor raises
                // events; setting 6 stores it and notifies.
                if (!_comparer.Equals(_value, value))
                {
                    _value = value;
                    OnChange(value);
                }
            }
        }

        protected void OnChange(T value)
        {
            Changed?.Invoke(this, value);
            OnPropertyChanged(nameof(Value));
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class ManualValueContainer<T> : ObservableObject, IValueContainer<T>, IHasPayload
    {
        private T _value;
        private readonly IEqualityComparer<T> _comparer;
        
        public event EventHandler<T>? Changed;

        /// <summary>
        /// Starts from default(T), for example null for int?.
        /// </summary>
        public ManualValueContainer()
            :this(default)
        {
        }
        
        public ManualValueContainer(T value)
            : this(value, EqualityComparer<T>.Default)
        {
        }
        
        public ManualValueContainer(T value, IEqualityComparer<T> comparer)
        {
            _value = value;
            _comparer = comparer;
        }
        
        public T Value
        {
            get => _value;
            // Assignments are discarded without error, so a two-way binding cannot change the
            // value; callers must go through Set.
            set { }
        }

        public void Set(T value)
        {
            if (!_comparer.Equals(_value, value))
            {
                _value = value;
                OnChange(value);
            }
        }

        protected void OnChange(T value)
        {
            Changed?.Invoke(this, value);
            OnPropertyChanged(nameof(Value));
        }

        public object? GetPayload()
        {
            return GetTypedPayload();
        }

        public void SetPayload(object? payload)
        {
            // A payload that is not a T makes this cast throw.
            SetTypedPayload((T)payload);
        }

        public Type? PayloadType => typeof(T);

        internal T GetTypedPayload()
        {
            return _value;
        }

        /// <summary>
        /// Writes the field directly with no comparison and no events, so restored payloads do not
        /// notify listeners; SetValue behaves the same way.
        /// </summary>
        internal void SetTypedPayload(T payload)
        {
            _value = payload;
        }

        internal void SetValue(T value)
        {
            _value = value;
        }
    }
}
