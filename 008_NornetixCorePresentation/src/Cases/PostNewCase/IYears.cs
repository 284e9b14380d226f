/*
 * Holds a count of years as an integer Amount.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public interface IYears
{
    int Amount { get; }
}
