using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Nornetix.Core.Presentation.Common
{
    public static class DynamicValueExtensions
    {
        public const string ExceptionKey = "Exception";

        /// <summary>
        /// Returns the exception stored under ExceptionKey, or null when Properties is null, the
        /// key is absent, or the stored object is not an exception.
        /// </summary>
        public static System.Exception GetException<T>(this IDynamicValue<T> value)
        {
            if (value.Properties != null)
            {
                // The TryGetValue result is ignored because a miss leaves exception null, which
                // the cast below passes through.
                value.Properties.TryGetValue(ExceptionKey, out var exception);
                return exception as System.Exception;
            }

            return null;
        }
    }

    public interface IDynamicValue<out T>
    {
        /// <summary>
        /// Execution state.
        /// </summary>
        DynamicValueState State { get; }

        /// <summary>
        /// Underlying data.
        /// </summary>
        T Data { get; }

        /// <summary>
        /// Represents additional info about value execution.
        /// E.g. exception if <see cref="State"/> is <see cref="DynamicValueState.Fail"/>.
        /// </summary>
        Dictionary<string, object> Properties { get; }
    }

    /// <summary>
    /// A value with its loading state. Loading and Unavailable may carry the last known data.
    /// </summary>
    public class DynamicValue<T> : IDynamicValue<T>
    {
        public DynamicValue(DynamicValueState state, T data, Dictionary<string, object> properties = null)
        {
            State = state;
            Data = data;
            Properties = properties;
        }

        public DynamicValueState State { get; }
        public T Data { get; }
        public Dictionary<string, object> Properties { get; }
    }

    public static class DynamicValue
    {
        public static DynamicValue<T> Undefined<T>() => new(DynamicValueState.Undefined, default);

        public static DynamicValue<T> Loading<T>(T data = default) => new(DynamicValueState.Loading, data);

        public static DynamicValue<T> Ready<T>(T data) => new(DynamicValueState.Ready, data);

        /// <summary>
        /// The exception is kept under DynamicValueExtensions.ExceptionKey.
        /// </summary>
        public static DynamicValue<T> Unavailable<T>(Exception exception, T data = default) =>
            new(DynamicValueState.Unavailable, data,
                new Dictionary<string, object> { [DynamicValueExtensions.ExceptionKey] = exception });
    }

    /// <summary>
    /// Holds a DynamicValue that moves through Loading, Ready and Unavailable, keeping the last data
    /// while loading or failed. Changed and PropertyChanged follow every move.
    /// </summary>
    public class DynamicValueContainer<T> : IDynamicValueContainer<T>
    {
        public event EventHandler Changed;
        public event PropertyChangedEventHandler PropertyChanged;

        public DynamicValue<T> Value { get; private set; } = DynamicValue.Undefined<T>();

        public void Loading() => Set(DynamicValue.Loading(Value.Data));

        public void Ready(T data) => Set(DynamicValue.Ready(data));

        public void Unavailable(Exception exception) => Set(DynamicValue.Unavailable(exception, Value.Data));

        private void Set(DynamicValue<T> value)
        {
            Value = value;
            Changed?.Invoke(this, EventArgs.Empty);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
        }
    }
}
