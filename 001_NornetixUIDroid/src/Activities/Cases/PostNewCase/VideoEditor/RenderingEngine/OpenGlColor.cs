/*
 * Builds GLSL vec4 source text from a color, dividing each channel by 255 so a channel of 255
 * becomes 1 in the shader constant.
 */
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Flows.BufferTransformations;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.CodecPipeline.Streams.OutputPointer;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.RenderingEngine.Math;
using Size = Android.Util.Size;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.RenderingEngine
{
    public class OpenGlColor
    {
        private readonly Nornetix.CrossCutting.Colors.Color color;

        public OpenGlColor(Nornetix.CrossCutting.Colors.Color color)
        {
            this.color = color;
        }

        public string ToVec4()
        {
            // Invariant formatting keeps the decimal separator a dot under any device culture,
            // because a comma would break the shader syntax and split the components.
            return
                System.FormattableString.Invariant($"vec4({color.R.ToFloat() / 255.0f}, {color.G.ToFloat() / 255.0f}, {color.B.ToFloat() / 255.0f}, {color.A.ToFloat() / 255.0f})");
        }
    }
}
