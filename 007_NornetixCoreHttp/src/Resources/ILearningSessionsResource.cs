/*
 * Declares the learning-session calls: tenant-level configuration reads, updates and adjustment
 * handling, plus per-session calls, keyed by a string id, that step through items and complete the
 * session.
 */
namespace Nornetix.Core.Http.Resources;

using Data.Common;
using Data.SmartLearning;

public interface ILearningSessionsResource
{
    /// <summary>
    /// Accepting and declining an adjustment both return a Configuration, so the caller gets
    /// settings back either way.
    /// </summary>
    Task<Configuration> AcceptConfigurationAdjustment(string tenant, CancellationToken ct);
    Task CompleteSession(string tenant, string id, CancellationToken ct);
    Task<LearningSession> CreateNewSession(string tenant, SessionParameters parameters, CancellationToken ct);
    Task<Configuration> DeclineConfigurationAdjustment(string tenant, CancellationToken ct);
    Task<Configuration> GetConfiguration(string tenant, CancellationToken ct);
    Task<ConfigurationAdjustment> GetConfigurationAdjustment(string tenant, CancellationToken ct);
    Task<SessionItem> GetCurrentSessionItem(string tenant, string id, CancellationToken ct);
    Task<LearningStats> GetStatistics(string tenant, CancellationToken ct);
    /// <summary>
    /// Taken items are paged through TakeOptions, which AddTakeOptions can encode as skip and take
    /// parameters.
    /// </summary>
    Task<TakeResult<TakenSessionItem>> GetTakenItems(string tenant, string id, TakeOptions options, CancellationToken ct);
    /// <summary>
    /// Submitting a response returns a NextItemResponse, while GetCurrentSessionItem reads the
    /// current SessionItem without submitting anything.
    /// </summary>
    Task<NextItemResponse> SubmitSessionItemResponse(string tenant, string id, ItemResponse itemResponse, CancellationToken ct);
    Task<Configuration> UpdateConfiguration(string tenant, ConfigurationUpdateRequest update, CancellationToken ct);
}
