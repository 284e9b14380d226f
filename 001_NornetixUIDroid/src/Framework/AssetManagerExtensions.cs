/*
 * Reads a whole asset file into a string through a StreamReader, which is disposed, closing the
 * asset stream, once reading ends.
 */
using System.IO;
using Android.Content.Res;

namespace Nornetix.UI.Droid.Framework
{
    public static class AssetManagerExtensions
    {
        public static string ReadFile(this AssetManager assets, string filename)
        {
            using (StreamReader sr = new StreamReader(assets.Open(filename)))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
