/*
 * Exposes the current tenant as a read-only property.
 */
namespace Nornetix.Core.BusinessLogic;

public interface ITenantProvider
{
    Tenant Current { get; }
}
