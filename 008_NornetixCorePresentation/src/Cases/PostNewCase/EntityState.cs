/*
 * Draft-or-Saved state of an entity; Draft is first, so default(EntityState) is Draft.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public enum EntityState
{
    Draft,
    Saved
}
