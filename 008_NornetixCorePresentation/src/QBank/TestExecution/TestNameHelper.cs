/*
 * Picks a display label for a test: its test name when that is non-empty, otherwise its test code.
 * It returns null when the model is null or both values are empty.
 */
using Nornetix.Core.BusinessLogic.QBank.Obsolete;

namespace Nornetix.Core.Presentation.QBank.TestExecution;

internal class TestNameHelper
{
    public static string GetTestName(TestModel testModel)
    {
        string testName = null;
        string testCode = null;

        if (testModel is not null)
        {
            testName = !string.IsNullOrEmpty(testModel.Test.TestName) ? testModel.Test.TestName : null;
            testCode = !string.IsNullOrEmpty(testModel.TestCode) ? testModel.TestCode : null;
        }
        
        return testName ?? testCode;
    }
}
