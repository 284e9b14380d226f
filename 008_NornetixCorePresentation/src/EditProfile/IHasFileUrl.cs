/*
 * Read-only access to a file URL string, unlike IUpdateProfileFile, where it is settable.
 */
namespace Nornetix.Core.Presentation.EditProfile
{
    public interface IHasFileUrl
    {
        string FileUrl { get; }
    }
}
