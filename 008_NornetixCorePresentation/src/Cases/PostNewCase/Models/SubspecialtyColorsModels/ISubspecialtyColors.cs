/*
 * Looks up an optional Color for a subspecialty id.
 */
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.SubspecialtyColorsModels;

public interface ISubspecialtyColors
{
    Color? TryGetBy(int subspecialtyId);
}
