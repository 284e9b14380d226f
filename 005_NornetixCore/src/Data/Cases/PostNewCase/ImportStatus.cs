/*
 * Import states with Skipped at -1; NotFound has no explicit value, so it takes 3.
 */
namespace Nornetix.Core.Data.Cases.PostNewCase;

public enum ImportStatus
{
    Skipped = -1,
    Importing = 0,
    Done = 1,
    Error = 2,
    NotFound
}
