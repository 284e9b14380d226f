using Android.Media;
using Android.Util;
using Range = Android.Util.Range;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters
{
    /// <summary>
    /// The origin size when the encoder takes it; else the origin scaled down to the encoder's
    /// largest width and height for it, aspect ratio kept, sides even. A portrait size is fitted
    /// turned to landscape and turned back, since encoders give their limits for landscape.
    /// </summary>
    public class SupportedVideoSize : IVideoSize
    {
        public SupportedVideoSize(MediaCodec encoder, Size origin)
        {
            var capabilities = encoder.CodecInfo
                .GetCapabilitiesForType(encoder.CodecInfo.GetSupportedTypes()[0])
                .VideoCapabilities;

            if (capabilities.IsSizeSupported(origin.Width, origin.Height))
            {
                Size = origin;
                return;
            }

            var portrait = origin.Height > origin.Width;
            var landscape = portrait ? new SwapWidthAndHeightAdjustment(new PredefinedSize(origin)).Size : origin;

            var width = System.Math.Min(landscape.Width, Upper(capabilities.SupportedWidths));
            var height = landscape.Height * width / landscape.Width;
            var maxHeight = Upper(capabilities.GetSupportedHeightsFor(width));
            if (height > maxHeight)
            {
                height = maxHeight;
                width = landscape.Width * height / landscape.Height;
            }

            IVideoSize fitted = new EnsureEvenSize(new PredefinedSize(new Size(width, height)));
            Size = portrait ? new SwapWidthAndHeightAdjustment(fitted).Size : fitted.Size;
        }

        public Size Size { get; }

        private static int Upper(Range range) => ((Java.Lang.Integer)range.Upper).IntValue();
    }
}
