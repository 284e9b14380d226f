using System;

namespace Nornetix.Core.Presentation.Common.Options
{
    public interface IViewModelWithOptionsAsync:IViewModelWithOptions
    {
        /// <summary>
        /// Interval update of options.
        /// All subscribers can get this event when data are ready
        /// </summary>
        event EventHandler OnUpdated;

        /// <summary>
        /// Raised per changed option, separately from OnUpdated, which marks a whole refresh.
        /// </summary>
        event EventHandler<OptionChangedEventArgs> OnOptionChanged;
        /// <summary>
        /// State of fetcher (false - wrong state, true - option are actual)
        /// </summary>
        bool Ready { get; }
    }
}
