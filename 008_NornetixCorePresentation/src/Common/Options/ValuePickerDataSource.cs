/*
 * Pickers for option values: a free value, a choice from a list and a date, plus event args that
 * locate an option by section and row. Each picker reads the current value through ValueGetter,
 * which a bound option replaces, and converts it for display. Setting Value converts the input
 * back, raises Changed with the result and then PropertyChanged. Any exception from that is
 * reported through ValidationException instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.Presentation.Common.Options
{
	public class SimpleValuePicker<T> : IViewModelOptionPicker
	{
		private Func<T, object> converterFrom;
		private Func<object, T> converterTo;
		/// <summary>
		/// By default reads pass the value through unchanged, and writes use Convert.ChangeType, so
		/// the text "5" becomes 5 for an int picker; text that cannot be converted goes to
		/// ValidationException.
		/// </summary>
		public SimpleValuePicker() : this(
			x => x,
			x => (T)Convert.ChangeType(x, typeof(T)))
		{ }

		/// <summary>
		/// Until an option binds its own getter, reads return default(T).
		/// </summary>
		public Func<object> ValueGetter { get; set; } = () => default(T);

		public SimpleValuePicker(Func<T, object> converterFrom, Func<object, T> converterTo)
		{
			this.converterFrom = converterFrom;
			this.converterTo = converterTo;
		}

		public List<object> ListValues => null;

		public OptionPickerType PickerType => OptionPickerType.Value;

		public event Action<Exception> ValidationException;

		public object Value
		{
			get => converterFrom((T)ValueGetter());
			set
			{
				try
				{
					var newValue = converterTo(value);
					Changed?.Invoke(this, newValue);
					PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Value)));
				}
				catch (Exception ex)
				{
					ValidationException?.Invoke(ex);
				}
			}
		}

		public event EventHandler<object> Changed;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	}

	public class SimpleChoisePicker<T> : IViewModelOptionPicker
	{
		private Func<T, object> converterFrom;
		private Func<T, object, bool> search;

		/// <summary>
		/// Possible values are fetched again on every ListValues read and every Value set, so a
		/// changing source is seen each time.
		/// </summary>
		public Func<IEnumerable<T>> GetValues;
		public SimpleChoisePicker(
			IEnumerable<T> possibleValues,
			Func<T, object> converterFrom,
			Func<T, object, bool> search) :
			this(() => possibleValues, converterFrom, search)
		{ }

		public Func<object> ValueGetter { get; set; } = () => default(T);

		public SimpleChoisePicker(
			Func<IEnumerable<T>> possibleValues,
			Func<T, object> converterFrom,
			Func<T, object, bool> search)
		{
			GetValues = possibleValues;
			this.converterFrom = converterFrom;
			this.search = search;
		}

		/// <summary>
		/// Each possible value is turned into its display form by converterFrom.
		/// </summary>
		public List<object> ListValues => GetValues().Select(converterFrom).ToList();

		public OptionPickerType PickerType => OptionPickerType.Choise;

		public event Action<Exception> ValidationException;

		public object Value
		{
			get => converterFrom((T)ValueGetter());
			set
			{
				try
				{
					// The new value is the first possible value that the search function matches
					// with the input; with no match, Changed receives default(T).
					var newValue = GetValues().FirstOrDefault(x => search(x, value));
					Changed?.Invoke(this, newValue);
					PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Value)));
				}
				catch (Exception ex)
				{
					ValidationException?.Invoke(ex);
				}
			}
		}

		public event EventHandler<object> Changed;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	}

	public class SimpleDatePicker : IViewModelOptionPicker
	{
		private Func<DateTime, object> converterFrom;
		private Func<object, DateTime> converterTo;

		/// <summary>
		/// Until an option binds its own getter, reads return DateTime.MinValue.
		/// </summary>
		public Func<object> ValueGetter { get; set; } = () => DateTime.MinValue;

		public SimpleDatePicker(Func<DateTime, object> converterFrom, Func<object, DateTime> converterTo)
		{
			this.converterFrom = converterFrom;
			this.converterTo = converterTo;
		}

		public List<object> ListValues => null;

		public OptionPickerType PickerType => OptionPickerType.Date;

		public event Action<Exception> ValidationException;

		public object Value
		{
			get => converterFrom((DateTime)ValueGetter());
			set
			{
				try
				{
					var newValue = converterTo(value);
					Changed?.Invoke(this, newValue);
					PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Value)));
				}
				catch (Exception ex)
				{
					ValidationException?.Invoke(ex);
				}
			}
		}

		public event EventHandler<object> Changed;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	}

	/// <summary>
	/// Identifies a changed option by its section index and row index.
	/// </summary>
	public sealed class OptionChangedEventArgs : EventArgs
	{
		public int SectionIndex { get; private set; }
		public int RowIndex { get; private set; }

		public OptionChangedEventArgs(int section, int row)
		{
			SectionIndex = section;
			RowIndex = row;
		}
	}
}
