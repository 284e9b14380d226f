// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.Common
{
    /// <summary>
    /// Pairs a SocialMediaType with a Url string, and the Url is not validated here.
    /// </summary>
    public class SocialMediaLink
    {
        public SocialMediaType SocialMediaType { get; set; }

        public string Url { get; set; }
    }
}
