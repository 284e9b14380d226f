/*
 * Plain data describing a remote file: its id, file name, type string and URL.
 */
using System;

namespace Nornetix.Core.Presentation
{
    public class RemoteFile
    {
        public string Id { get; set; }
        public string Filename { get; set; }
        public string Type { get; set; }
        public Uri Url { get; set; }
    }
}
