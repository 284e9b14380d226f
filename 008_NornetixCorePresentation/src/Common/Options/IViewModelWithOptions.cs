/*
 * A view model exposes its option groups and its options; the options come as a list of option
 * lists.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Common.Options
{
    public interface IViewModelWithOptions
    {
        List<IViewModelOptionGroup> OptionGroups { get; }
        List<List<IViewModelOption>> Options { get; }
    }
}
