/*
 * Wraps a directory path string so callers can build file paths inside it, list its files and
 * create the whole directory chain on demand. A logger taken from the object factory records each
 * directory level it creates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files
{
    public class FolderPath : IFolderPath
    {
        private readonly string path;
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
        public FolderPath(string path) { this.path = path; }
        public IFilePath GetFilePath(IFileName fileName) { return new FilePath(path, fileName); }
        public void EnsureExists()
        {
            // Starting at the root separator rebuilds the path from the root, one segment at a
            // time. For example, on Unix "/var/app" splits into "", "var" and "app", which gives
            // "/", then "/var", then "/var/app".
            var currentPath = $"{Path.DirectorySeparatorChar}";
            logger.Debug($"Ensure path {path} created with {Path.DirectorySeparatorChar} separator.");
            foreach (var subPath in path.Split(Path.DirectorySeparatorChar))
            {
                currentPath = Path.Combine(currentPath, subPath);
                if (Directory.Exists(currentPath)) continue;
                Directory.CreateDirectory(currentPath);
                logger.Debug($"[{currentPath}] created.");
            }
        }
        /// <summary>
        /// Yields nothing when the directory is missing, so GetFiles is never called on a path that
        /// does not exist.
        /// </summary>
        public IEnumerable<IFilePath> Files =>
            Directory.Exists(path) ? Directory.GetFiles(path).Select(x => new FilePath(x)) : Enumerable.Empty<IFilePath>();
        public override string ToString() { return path; }
    }
}
