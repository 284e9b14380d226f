/*
 * Sets whether an empty query shows nothing or all results; ShowNothing is first and is the
 * default.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

public enum TreatEmptyQueryAs
{
    ShowNothing,
    ShowAllResult
}
