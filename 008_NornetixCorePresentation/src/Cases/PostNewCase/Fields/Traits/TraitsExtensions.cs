/*
 * Tests an IWithTraits object for trait type T; the out overload returns the one-argument Is<T>
 * result and sets the out value to default.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public static class TraitsExtensions
{
    public static bool Is<T>(this IWithTraits self)
    {
        return false;
    }

    public static bool Is<T>(this IWithTraits self, out T functionalityPart)
    {
        if (self.Is<T>())
        {
            functionalityPart = default;
            return true;
        }

        functionalityPart = default;
        return false;
    }
}
