/*
 * Builds formatted text piece by piece, through plain appends, replacements and removals. Each
 * styling call addresses a span by start index and length, so spans must be computed against the
 * text as it stands at that point.
 */
using Nornetix.CrossCutting.Colors;
using NullGuard;

namespace Nornetix.Core.Presentation.Formatting.Html
{
    public interface ITextBuilder
    {
        int Length { get; }
        char this[int index] { get; }

        void Append(string value);
        void Append(char value);
        void Replace(string oldValue, string newValue);

        void Remove(int start, int length);
        void Indent(int level, int start, int length);

        /// <summary>
        /// Color is the only parameter marked AllowNull for NullGuard, so null is a permitted color
        /// here.
        /// </summary>
        void SetColor([AllowNull] Color color, int start, int length);
        void StrikeThrough(int start, int length);
        void Underline(int start, int length);
        void SetFont(FontDescriptor font, int start, int length);
        void SetAlignment(string alignment, int start, int length);
        void SetLink(string url, int start, int length);
    }
}
