/*
 * Describes one file attached to a note: its storage paths, name, id and upload file type.
 */
namespace Nornetix.Core.Data.NotesAndHighlights
{
    public class NoteFileItem
    {
        public string BacketPath { get; set; }
        public string ImageThumbnailFileBacketPath { get; set; }
        public string Name { get; set; }
        public int NoteFileId { get; set; }
        public int UploadFileTypeId { get; set; }
    }
}
