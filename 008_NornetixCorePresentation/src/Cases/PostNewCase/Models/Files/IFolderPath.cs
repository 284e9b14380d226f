/*
 * Declares folder operations and exposes two shared folders: the user's documents folder and the
 * system temp folder, each wrapped in a FolderPath.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files
{
    public interface IFolderPath
    {
        /// <summary>
        /// Both paths are read from the environment once, when the interface's static fields are
        /// initialised.
        /// </summary>
        public static readonly IFolderPath Personal =
            new FolderPath(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
        public static readonly IFolderPath Temporary = new FolderPath(Path.GetTempPath());
        IFilePath GetFilePath(IFileName fileName);
        void EnsureExists();
        IEnumerable<IFilePath> Files { get;  }
    }
}
