/*
 * Declares one operation that opens a link given as a URL string.
 */
namespace Nornetix.Core.BusinessLogic;

public interface ILinkNavigation
{
    void OpenLink(string url);
}
