/*
 * Holds complexity and importance settings, each a string-keyed map of integer lists, for a
 * learning-scope update request.
 */
namespace Nornetix.Core.BusinessLogic.LearningGoals.Models;

public class GetUpdatedLearningScopeRequest
{
    public Dictionary<string, List<int>> ComplexitySettings { get; set; }
    public Dictionary<string, List<int>> ImportanceSettings { get; set; }
}
