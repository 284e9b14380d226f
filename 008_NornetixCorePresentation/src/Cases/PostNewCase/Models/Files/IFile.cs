/*
 * Defines a file that can upload itself, a shared Empty instance, and a helper that treats null
 * and Empty alike.
 */
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files
{
    public interface IFile
    {
        public static readonly IFile Empty = new FileWithoutContent();
        Task UploadInto(IResourceReference resourceReference);
    }
    public static class FileExtensions
    {
        /// <summary>
        /// Compares by reference, so only the shared Empty instance counts as empty, not other
        /// FileWithoutContent objects.
        /// </summary>
        public static bool IsNullOrEmpty(this IFile file) { return file == null || ReferenceEquals(file, IFile.Empty); }
    }
}
