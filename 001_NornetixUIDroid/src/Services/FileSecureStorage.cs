using System;
using System.IO;
using Nornetix.Core.BusinessLogic;

namespace Nornetix.UI.Droid.Services
{
    /// <summary>
    /// The session's tokens and user, one file per key in a folder of the app's private storage,
    /// which no other app can read.
    /// </summary>
    public class FileSecureStorage : ISecureStorage
    {
        private readonly string folder;

        public FileSecureStorage(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
        }

        private string PathOf(string key) => Path.Combine(folder, Uri.EscapeDataString(key));

        public void Set(string key, byte[] data) => File.WriteAllBytes(PathOf(key), data);

        public byte[] Get(string key) => File.Exists(PathOf(key)) ? File.ReadAllBytes(PathOf(key)) : null;

        public void Remove(string key) => File.Delete(PathOf(key));

        public void Clear()
        {
            foreach (var file in Directory.GetFiles(folder))
            {
                File.Delete(file);
            }
        }
    }
}
