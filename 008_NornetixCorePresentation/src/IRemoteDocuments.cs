/*
 * Declares how remote documents are prepared and opened, how loading is indicated, and the kinds
 * of remote file.
 */
using System.ComponentModel;

namespace Nornetix.Core.Presentation
{
    public interface IRemoteDocument
    {
        RemoteFile File { get; }
        void Open();
    }

    public interface IRemoteDocuments
    {
        IObservable<IRemoteDocument> Prepare(RemoteFile file);
    }

    public interface IWithLoadingIndication : INotifyPropertyChanged
    {
        bool IsLoaded { get; }   
    }

    public enum RemoteFileType
    {
        /// <summary>
        /// Values start at 1, so default(RemoteFileType) is 0 and names no type.
        /// </summary>
        Pdf = 1,
        Ppt = 2,
        Image = 3,
        Doc = 4
    }
}
