/*
 * Static entry points that resolve navigation services from ObjectFactory.Instance on every call
 * and forward a PubMed id or a URL to them.
 */
using Nornetix.CrossCutting;
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.Comments
{
    public class CommentLinksHandler
    {
        public static void OpenPubmedArticle(string pmid)
        {
            ObjectFactory.Instance.Get<INavigationService>().ShowPubmedArticle(pmid);
        }

        public static void OpenUrl(string url)
        {
            var navigation = ObjectFactory.Instance.Get<ILinkNavigation>();

            navigation.OpenLink(url);
        }
    }
}
