/*
 * Turns a getter/setter pair into a named view-model option that can be linked to a picker. The
 * picker reads the current value through the getter, and each of its Changed values is cast to T
 * and passed to the setter.
 */
using System;

namespace Nornetix.Core.Presentation.Common.Options
{
	public class GenericOption<T> : IViewModelOption
	{
		private readonly string _name;
		private readonly string _displayName;
		private readonly Func<T> _getter;
		private readonly Action<T> _setter;

		public GenericOption(string name, Func<T> getter, Action<T> setter)
			: this(name, null, getter, setter)
		{ }

		public GenericOption(string name, string displayName, Func<T> getter, Action<T> setter)
		{
			_name = name;
			_displayName = displayName;
			_getter = getter;
			_setter = setter;
		}

		public bool HasPicker => Picker != null;
		public string OptionName => _name;
		public string OptionDisplayName => _displayName ?? _name;
		public object OptionValue => _getter();
		public IViewModelOptionPicker Picker
		{
			get; private set;
		}

		/// <summary>
		/// Rebinding first detaches the handler from the old picker, so only the latest picker
		/// writes through the setter.
		/// </summary>
		public IViewModelOption BindPicker(IViewModelOptionPicker picker)
		{
			if (HasPicker)
			{
				Picker.Changed -= Picker_ValueChanged;
			}
			picker.Changed += Picker_ValueChanged;
			Picker = picker;
			Picker.ValueGetter = () => OptionValue;

			return this;
		}

		private void Picker_ValueChanged(object sender, object value)
		{
			_setter((T)value);
		}
	}
}
