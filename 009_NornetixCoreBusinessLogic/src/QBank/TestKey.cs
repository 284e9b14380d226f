using Nornetix.Core.Data.QBank;

namespace Nornetix.Core.BusinessLogic.QBank;

/// <summary>
///     Identifies a logical test session. Local practice instances use an empty
///     <c>TestCode</c>; test runs and dry runs use the test code and, for dry
///     runs, the bound event session id.
/// </summary>
public record TestKey
{
    /// <summary>
    /// Record equality compares TestCode, DryRun and EventSessionId together, so all three decide
    /// whether two keys match.
    /// </summary>
    public string? TestCode { get; init; }

    /// <summary>
    ///     True for dry runs, so a dry run doesn't equal a regular run on the
    ///     same test code.
    /// </summary>
    public bool DryRun { get; init; }

    /// <summary>
    ///     Event session ID a dry run was bound to at creation. Null for
    ///     non-dry runs.
    /// </summary>
    public string? EventSessionId { get; init; }

    public static TestKey ForLocalPractice() => new() { TestCode = string.Empty };

    public static TestKey ForTestRun(string testCode) => new() { TestCode = testCode };

    /// <summary>
    /// Null options leave EventSessionId null, so the key then equals any other unbound dry run of
    /// the same test code.
    /// </summary>
    public static TestKey ForDryRun(string testCode, TestDryRunOptions options) => new()
    {
        TestCode = testCode,
        DryRun = true,
        EventSessionId = options?.EventSessionId
    };
}
