using System.Linq;
using Android.Media;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters
{
    /// <summary>
    /// The colour format to configure the encoder with: the surface format when the encoder
    /// offers it (frames reach the encoder through its input surface), else its first format.
    /// </summary>
    public class ColorFormatFromCodecCapabilities
    {
        public ColorFormatFromCodecCapabilities(MediaCodec encoder)
        {
            var formats = encoder.CodecInfo
                .GetCapabilitiesForType(encoder.CodecInfo.GetSupportedTypes()[0])
                .ColorFormats;

            Format = formats.Contains(MediaCodecCapabilities.Formatsurface)
                ? MediaCodecCapabilities.Formatsurface
                : formats.First();
        }

        public int Format { get; }
    }
}
