/*
 * Training levels where Fellow is 0 and the PGY numbers run in reverse, so PGY1 is 5.
 */
namespace Nornetix.Core.Data.PassStatistics
{
    public enum PassCategory
    {
        Fellow = 0,
        PGY5 = 1,
        PGY4 = 2,
        PGY3 = 3,
        PGY2 = 4,
        PGY1 = 5,
    }
}
