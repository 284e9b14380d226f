/*
 * Test startup request kinds numbered 0 to 2, with Default as zero.
 */
namespace Nornetix.Core.DataContracts.QBank
{
    public enum TestStartupRequestTypeContract
    {
        Default = 0,
        Pass = 1,
        PassResident = 2,
    }
}
