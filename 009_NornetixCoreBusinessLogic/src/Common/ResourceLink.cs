/*
 * Wraps a URL string as an IResourceLink. From builds one by taking a data-layer link's Href as
 * text.
 */
namespace Nornetix.Core.BusinessLogic.Common
{
    public class ResourceLink : IResourceLink
    {
        public ResourceLink(string url)
        {
            Url = url;
        }

        public string Url { get; }

        public static ResourceLink From(Data.ResourceLink link)
        {
            return new ResourceLink(link.Href.ToString());
        }
    }
}
