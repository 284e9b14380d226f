/*
 * Lists the test modes numbered 0 to 3; PracticeMode is the default.
 */
namespace Nornetix.Core.BusinessLogic.QBank.TestConstruction
{
    public enum TestMode : int
    {
        PracticeMode = 0,

        LearningMode = 1,

        TestingMode = 2,

        SaeTestingMode = 3
    }
}
