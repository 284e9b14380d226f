/*
 * Time ordering choices numbered 0 to 2, with BeforeAll as the default.
 */
namespace Nornetix.Core.Data.Cases.PostNewCase
{
    public enum TimeReference
    {
        BeforeAll = 0,
        Before = 1,
        After = 2,
    }
}
