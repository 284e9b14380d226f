/*
 * Test kinds numbered from 0, so SAE takes the implicit value 2.
 */
namespace Nornetix.Core.Data.QBank;
public enum TestKind
{
    Personal = 0,
    Group,
    SAE
}
