/*
 * Subspecialty filters with explicit values. KneeAndSports is 225 and General is 13, so the values
 * are not contiguous, and a member added without a value would take the previous member's value
 * plus one.
 */
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Enums
{
    public enum SubspecialtyFilters
    {
        Trauma = 1,
        Spine = 2,
        ShoulderAndElbow = 3,
        KneeAndSports = 225,
        Pediatrics = 4,
        Recon = 5,
        Hand = 6,
        FootAndAnkle = 7,
        Pathology = 8,
        BasicScience = 9,
        Anatomy = 10,
        General = 13
    }
}
