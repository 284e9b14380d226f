namespace Nornetix.Core.Data.Users;

/// <summary>
/// A residency program found by a search.
/// </summary>
public class UserResidencyInfo
{
    public int Id { get; set; }

    public string? Name { get; set; }

    public string? Logo { get; set; }
}

/// <summary>
/// A university found by a search.
/// </summary>
public class UserUniversityInfo
{
    public int Id { get; set; }

    public string? Name { get; set; }

    public string? Logo { get; set; }
}
