/*
 * Converts a value to its localized string form.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

public interface ILocalizable
{
    string ToLocalizedString();
}
