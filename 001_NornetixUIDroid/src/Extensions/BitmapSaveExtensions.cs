using System.IO;
using Android.Graphics;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Common.Methods;
using SkiaSharp;
using SkiaSharp.Views.Android;

namespace Nornetix.UI.Droid.Extensions
{
    public static class BitmapSaveExtensions
    {
        /// <summary>
        /// The write of the bitmap as a JPEG file at the path, run when the method is invoked.
        /// </summary>
        public static IMethod Save(this Bitmap bitmap, IFilePath path)
        {
            return IMethod.Create(() =>
            {
                using var data = bitmap.ToSKBitmap().Encode(SKEncodedImageFormat.Jpeg, 90);
                using var stream = File.Create(path.Value);
                data.SaveTo(stream);
            });
        }
    }
}
