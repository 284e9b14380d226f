/*
 * Carries the configuration returned by a save to messenger listeners.
 */
using Nornetix.Core.Data.SmartLearning;

namespace Nornetix.Core.Presentation.SmartLearning.GeneticSessions;

public record ConfigurationUpdatedMessage(Configuration Configuration);
