/*
 * Contract for exposing a value as text through ToString.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public interface IString
    {
        string ToString();
    }
}
