/*
 * The same FileUrl string as IHasFileUrl, but writable as well as readable.
 */
namespace Nornetix.Core.Presentation.EditProfile
{
    public interface IUpdateProfileFile
    {
        string FileUrl { set; get; }
    }
}
