/*
 * Complexity levels 1 to 5, plus Underfined at -1; an unset value of 0 matches no member.
 */
namespace Nornetix.Core.Presentation.Search.KeywordSearch.Enums
{
    public enum ComplexityFilters 
    {
        Underfined = -1,
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Level4 = 4,
        Level5 = 5
    }
}
