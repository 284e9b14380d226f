namespace Nornetix.Core.Presentation
{
    /// <summary>
    /// The server's upload file type ids of note attachments (UploadFileTypeId). The numbers follow
    /// RemoteFileType's: Pdf 1, Pptx 2, Image 3, Docx 4.
    /// </summary>
    public static class UploadFileType
    {
        public const int Pdf = 1;
        public const int Pptx = 2;
        public const int Image = 3;
        public const int Docx = 4;
    }
}
