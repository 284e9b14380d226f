/*
 * Holds fixed MIME type strings for the document and image formats handled here; Image means JPEG,
 * while PNG has its own property.
 */
namespace Nornetix.Core.Presentation
{
    public static class FileMimeType
    {
        public static string Pdf => "application/pdf";
        public static string Pptx => "application/vnd.openxmlformats-officedocument.presentationml.presentation";
        public static string Ppt => "application/vnd.ms-powerpoint";
        public static string Docx => "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
        public static string Doc => "application/msword";
        public static string Image => "image/jpeg";
        public static string PngImage => "image/png";
    }
}
