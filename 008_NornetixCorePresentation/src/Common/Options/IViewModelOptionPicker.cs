/*
 * Defines the kinds of picker and the picker contract. A picker holds an option's value, raises
 * property-change notifications, reports validation errors through an event, and may offer a list
 * of values. ValueGetter is settable, so the function that supplies the value can be replaced.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Nornetix.Core.Presentation.Common.Options
{
    public enum OptionPickerType
    {
        Value,
        Choise,
        MultipleChoise,
        Date,
        File
    }

    /// <summary>
    /// Base picker abstraction
    /// </summary>
    public interface IViewModelOptionPicker: IValueContainer<object>, INotifyPropertyChanged
    {
        Func<object> ValueGetter { get; set; }
        OptionPickerType PickerType { get; }

        event Action<Exception> ValidationException;

        List<object> ListValues { get; }
    }
}
