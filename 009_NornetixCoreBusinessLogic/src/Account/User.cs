/*
 * Models a user profile as an immutable object whose values are fixed at construction, and turns
 * it into a shorter UserBrief or into display-name strings. The short constructor sets only the
 * id, and the full one is used for JSON deserialization.
 */
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using Newtonsoft.Json;

namespace Nornetix.Core.BusinessLogic.Account;

public class User
{
    /// <summary>
    /// Leaves every other property null or default, so FullName then returns a single space.
    /// </summary>
    public User(string id)
    {
        Id = id;
    }

    /// <summary>
    /// Json.NET calls this constructor because the get-only properties cannot be assigned after
    /// construction.
    /// </summary>
    [JsonConstructor]
    public User(
        string id,
        string firstName,
        string lastName,
        string profilePicture,
        string title,
        string city,
        string country,
        string specialty,
        string position,
        Level level,
        ProfessionalLevel professionalLevel)
    {
        Id = id;
        FirstName = firstName;
        LastName = lastName;
        ProfilePicture = profilePicture;
        Title = title;
        City = city;
        Country = country;
        Specialty = specialty;
        Position = position;
        Level = level;
        ProfessionalLevel = professionalLevel;
    }

    public string Id { get; }

    public string FirstName { get; }

    public string LastName { get; }

    public string ProfilePicture { get; }

    public string Title { get; }

    public string City { get; }

    public string Country { get; }

    public string Specialty { get; }

    public string Position { get; }

    public Level Level { get; }

    public ProfessionalLevel ProfessionalLevel { get; }

    /// <summary>
    /// Null parts become empty, so a null FirstName with LastName Lee gives " Lee".
    /// </summary>
    public string FullName => (FirstName ?? string.Empty) + " " + (LastName ?? string.Empty);
    
    public UserBrief Brief()
    {
        return new UserBrief
        {
            Id = Id,
            FirstName = FirstName,
            LastName = LastName,
            ProfilePicture = ProfilePicture
        };
    }
}

public static class UserBriefExtensions
{
    public static string GetFullName(this UserBrief user)
    {
        return user.FirstName + " " + user.LastName;
    }

    /// <summary>
    /// For example, FirstName Ann with LastName Lee gives "Lee, Ann".
    /// </summary>
    public static string GetQualifiedName(this UserBrief user)
    {
        return user.LastName + ", " + user.FirstName;
    }
}
