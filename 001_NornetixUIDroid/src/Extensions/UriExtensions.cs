using System;

namespace Nornetix.UI.Droid.Extensions
{
    /// <summary>
    /// This class provides set of extensions to convert Uri between platform specific implementation
    /// </summary>
    public static class UriExtensions
    {
        /// <summary>
        /// Convert android Uri to .Net Uri
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static Uri ToNetUri(this Android.Net.Uri uri)
        {
            if (uri == null)
            {
                return null;
            }

            // Goes through the string form, so a string Java accepts but System.Uri rejects (for
            // example a relative reference) throws UriFormatException here.
            return new Uri(uri.ToString());
        }

        /// <summary>
        /// Convert .Net Uri to Android Uri
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static Android.Net.Uri ToAnroidUri(this Uri uri)
        {
            if (uri == null)
            {
                return null;
            }

            // Parse does not validate, so any string from the .NET Uri is accepted as it stands.
            return Android.Net.Uri.Parse(uri.ToString());
        }
    }

}
