using System.Collections.Generic;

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
}
