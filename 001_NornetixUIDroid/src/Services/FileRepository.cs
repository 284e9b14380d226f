/*
 * Stores named content as files in one folder, which the constructor creates. Objects go through
 * JSON into text, text is written whole, and a file's last write time in UTC serves as its content
 * date.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Nornetix.Core.BusinessLogic;

namespace Nornetix.UI.Droid.Services
{
    /// <summary>
    /// Cached content in files of the app's storage: one file per name, its date the file's last
    /// write; objects are kept as JSON.
    /// </summary>
    public class FileRepository : IRepository
    {
        private readonly string folder;

        public FileRepository(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
        }

        private string PathOf(string name) => Path.Combine(folder, name);

        /// <summary>
        /// A null pattern lists every file; keys are bare file names.
        /// </summary>
        public Dictionary<string, DateTime> EnumerateContent(string pattern = null)
        {
            return Directory.GetFiles(folder, pattern ?? "*")
                .ToDictionary(Path.GetFileName, File.GetLastWriteTimeUtc);
        }

        public bool GetContent<T>(string name, out T content, out DateTime contentDate)
        {
            var text = GetTextContent(name, out contentDate);
            // A missing file yields false, default content and a default date.
            content = text == null ? default : JsonConvert.DeserializeObject<T>(text);
            return text != null;
        }

        public void SetContent<T>(string name, T content) => SetTextContent(name, JsonConvert.SerializeObject(content));

        public string GetTextContent(string name, out DateTime contentDate)
        {
            var path = PathOf(name);
            contentDate = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : default;
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        /// <summary>
        /// Replaces the whole file, creating it if needed.
        /// </summary>
        public void SetTextContent(string name, string content) => File.WriteAllText(PathOf(name), content);

        /// <summary>
        /// Deleting a name that has no file does nothing.
        /// </summary>
        public void ResetContent(string name) => File.Delete(PathOf(name));
    }
}
