using System.Runtime.CompilerServices;

namespace Nornetix.Core.Presentation
{
    /// <summary>
    /// Base of the view models and models that notify property changes.
    /// </summary>
    public abstract class ObservableObject : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
    {
        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs; returns whether it did.
        /// </summary>
        protected bool SetAndRaiseIfChanged<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            return SetProperty(ref field, value, propertyName);
        }

        /// <summary>
        /// For values kept elsewhere: calls set with the new value when it differs from current.
        /// </summary>
        protected bool SetAndRaiseIfChanged<T>(T current, Action<T> set, T value, [CallerMemberName] string propertyName = null)
        {
            return SetProperty(current, value, set, propertyName);
        }
    }
}
