/*
 * Holds one style for each selection state and picks the one that matches.
 */
using Nornetix.Core.Presentation.Common.ListOfSteps;

namespace Nornetix.Core.Presentation.Common.Styles;

public record SelectableWithHistoryItemStyle<T>
    where T : new()
{
    public T NowSelected { get; set; } = new();

    public T WasSelected { get; set; } = new();

    public T NeverSelected { get; set; } = new();

    /// <summary>
    /// Checks the state against the three ISelectionState values in turn and returns that
    /// property's value. Any other state falls back to NeverSelected, and a null state throws on
    /// the Equals call.
    /// </summary>
    public T GetBy(ISelectionState state)
    {
        if(state.Equals(ISelectionState.NeverSelected))
        {
          return NeverSelected;
        }
        else if(state.Equals(ISelectionState.NowSelected))
        {
            return NowSelected;
        }
        else if (state.Equals(ISelectionState.WasSelected))
        {
          return WasSelected; 
        }
        else
        {
          return NeverSelected;
        }
    }
}
