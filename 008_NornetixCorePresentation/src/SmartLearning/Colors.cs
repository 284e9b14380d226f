/*
 * Hex color strings for smart-learning figures: mastery, learning and reinforcement completion,
 * completion behind expectation, and card mastery.
 */
namespace Nornetix.Core.Presentation.SmartLearning;

public static class Colors
{
    public static readonly string Mastery = "#79c969";
    public static readonly string LearningCompletion = "#395682";
    public static readonly string ReinforcementCompletion = "#4372BA";
    public static readonly string CompletionBehindExpected = "#C41D6E";
    public static readonly string CardsMastery = "#39B1EB";
}
