/*
 * Declares a link object that exposes only a read-only Url.
 */
namespace Nornetix.Core.BusinessLogic.Common
{
    public interface IResourceLink
    {
        string Url { get; }
    }
}
