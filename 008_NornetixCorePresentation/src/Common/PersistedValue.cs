using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;

namespace Nornetix.Core.Presentation.Common;

public class PersistedValue<T> : ObservableObject, IPersistedValue<T>
{
    private T _value;
    private readonly IEqualityComparer<T> _comparer;
    private readonly Func<T, Task> _persist;

    /// <summary>
    /// Create a new PersistedValue
    /// </summary>
    /// <param name="value">Initial (or current) value</param>
    /// <param name="persist">Callback function that receives updated value and can persist it</param>
    public PersistedValue(T value, Func<T, Task> persist)
        : this(value, EqualityComparer<T>.Default, persist)
    {
    }
        
    /// <summary>
    /// Create a new PersistedValue
    /// </summary>
    /// <param name="value">Initial (or current) value</param>
    /// <param name="comparer">Equality comparer which will control change events</param>
    /// <param name="persist">Callback function that receives updated value and can persist it</param>
    public PersistedValue(T value, IEqualityComparer<T> comparer, Func<T, Task> persist)
    {
        _comparer = comparer;
        _persist = persist;
        _value = value;
    }
        
    public event ValueChanged<T>? Changed;
    /// <summary>
    /// Equal values are ignored entirely. Nothing is notified and nothing is persisted.
    /// </summary>
    public async Task Set(T value)
    {
        if (!_comparer.Equals(_value, value))
        {
            _value = value;
            await OnChange(value);
        }
    }

    /// <summary>
    /// Listeners are notified before persisting. If persist throws, the new value stays in place
    /// locally.
    /// </summary>
    protected async Task OnChange(T value)
    {
        TriggerChange(value);
        await _persist(value);
    }
        
    private void TriggerChange(T value)
    {
        Changed?.Invoke(this, value);
        OnPropertyChanged(nameof(Value));
    }

    public T Value
    {
        get => _value;
        // Raises change events but does not call persist.
        internal set
        {
            if (!_comparer.Equals(_value, value))
            {
                _value = value;
                TriggerChange(value);
            }
        }
    }

    /// <summary>
    /// Sets the value with neither notification nor persistence.
    /// </summary>
    internal void SetValue(T value)
    {
        _value = value;
    }
}
