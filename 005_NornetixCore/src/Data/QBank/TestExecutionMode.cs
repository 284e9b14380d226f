/*
 * Test execution modes numbered 0 to 6, with Testing as the default value.
 */
namespace Nornetix.Core.Data.QBank
{
    public enum TestExecutionMode
    {
        Testing = 0,
        Learning = 1,
        TestingWithTips = 2,
        DryRun = 3,
        Timed = 4,
        Smart = 5,
        SaeTestingMode = 6
    }
}
