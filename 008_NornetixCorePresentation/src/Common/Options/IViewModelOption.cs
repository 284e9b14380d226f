namespace Nornetix.Core.Presentation.Common.Options
{
    public interface IViewModelOption
    {
        /// <summary>
        /// HasPicker tells whether Picker is bound; BindPicker sets it and returns this option for
        /// chaining.
        /// </summary>
        bool HasPicker { get; }
        IViewModelOptionPicker Picker { get; }
        string OptionName { get; }
        string OptionDisplayName { get; }
        object OptionValue { get; }

        /// <summary>
        /// Binds picker, returns itself for later references.
        /// </summary>
        IViewModelOption BindPicker(IViewModelOptionPicker picker);
    }
}
