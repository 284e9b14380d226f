/*
 * Test purposes numbered from 0, with GroupTest as the default value.
 */
namespace Nornetix.Core.Data.Qbank.Construction;

public enum TestPurpose
{
    GroupTest = 0,
    Personal = 1,
    Pass = 2
}
