/*
 * Converts an HTML fragment into styled text on an ITextBuilder. ParseHtml parses with
 * HtmlAgilityPack and either appends plain text directly or walks the node tree through
 * ProcessNode, which recurses into children and dispatches node names to handlers. A shared
 * Context carries the indent level, a stack of list counters, a stack of fonts and a stack of
 * per-element exit actions. Styling works by recording the builder length when an element starts
 * and registering an action that formats the range its content filled once the element ends.
 */
using System;
using System.Collections.Generic;
using HtmlAgilityPack;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Colors;
using Color = Nornetix.CrossCutting.Colors.Color;

namespace Nornetix.Core.Presentation.Formatting.Html
{
    public static class HtmlUtil
    {
        public static void ParseHtml(string html, ITextBuilder builder, FontDescriptor? font)
        {
            // Null, empty or whitespace-only input appends nothing.
            if (String.IsNullOrWhiteSpace(html))
            {
                return;
            }

            var htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(html);

            // Plain text is appended from the original string with entities decoded, skipping
            // whitespace collapsing and font assignment.
            if (IsPlainText(htmlDoc))
            {
                builder.Append(HtmlEntity.DeEntitize(html));
                return;
            }

            // Without a caller font, text uses 16-point regular, which headings scale, e.g. h1 to
            // 32.
            var defaultFont = font ?? new FontDescriptor { Size = 16f, Bold = false, Italic = false };

            var context = new Context(builder, defaultFont);
            // Text and list markers get the current font as they are appended, so the default
            // font covers only text added by this call and styled fonts are kept.
            ProcessNode(context, new Element(htmlDoc.DocumentNode));
        }

        /// <summary>
        /// Elements listed here start on a fresh line and ensure a line break after their content
        /// via EnsureNewLine.
        /// </summary>
        static readonly HashSet<string> BlockElements = new HashSet<string>
        {
            "address",
            "article",
            "aside",
            "blockquote",
            "canvas",
            "dd",
            "div",
            "dl",
            "fieldset",
            "figcaption",
            "figure",
            "figcaption",
            "footer",
            "form",
            "h1",
            "h2",
            "h3",
            "h4",
            "h5",
            "h6",
            "header",
            "hgroup",
            "hr",
            "li",
            "main",
            "nav",
            "noscript",
            "ol",
            "output",
            "p",
            "pre",
            "section",
            "table",
            "tfoot",
            "ul",
            "video"
        };

        static readonly HashSet<string> IndentElements = new HashSet<string> { "ul", "ol" };
        static readonly HashSet<string> ListElements = new HashSet<string> { "ul", "ol" };
        /// <summary>
        /// The bullet index is Math.Min(Bullets.Length, Indent) - 1, so with this single entry
        /// every nesting depth uses the same bullet.
        /// </summary>
        static readonly char[] Bullets = new char[] { '•' };
        /// <summary>
        /// Appended after each list marker; EnsureNewLine and HandleText treat it as a line start,
        /// so a block inside an item does not break after the marker and leading item text is not
        /// spaced.
        /// </summary>
        static readonly char STX = '\u0002';

        class ListContext
        {
            /// <summary>
            /// Starts at -1 so the first pre-increment yields 0 and the first ordered marker reads
            /// "1.".
            /// </summary>
            public int ItemIndex { get; set; } = -1;
        }

        class Element
        {
            readonly HtmlNode node;
            InlineStyle? inlineStyle;

            public Element(HtmlNode node)
            {
                this.node = node;
            }

            public HtmlNode Node => node;
            public string Name => node.Name;

            /// <summary>
            /// The style attribute is parsed on first access and cached; a missing or empty
            /// attribute maps to the shared Empty instance.
            /// </summary>
            public InlineStyle Style => inlineStyle ??= InlineStyle.From(node.Attributes["style"]?.Value);
        }

        class InlineStyle
        {
            public static readonly InlineStyle Empty = new(string.Empty);

            readonly Dictionary<string, string> properties = new();

            private InlineStyle(string value)
            {
                if (String.IsNullOrEmpty(value))
                {
                    return;
                }

                // Splits "color: red; text-align: center" into trimmed name/value pairs; pieces
                // that do not split into exactly two parts on ':' are ignored, and a repeated name
                // keeps its last value.
                string[] values = value.Split(';');
                foreach (string set in values)
                {
                    string[] nameValue = set.Split(':');
                    if (nameValue.Length == 2)
                    {
                        string name = nameValue[0].Trim();
                        string val = nameValue[1].Trim();
                        properties[name] = val;
                    }
                }
            }

            /// <summary>
            /// Absent properties read as null.
            /// </summary>
            public string this[string name] => properties.TryGetValue(name, out string? value) ? value : null;

            public static InlineStyle From(string value)
            {
                return String.IsNullOrEmpty(value) ? Empty : new InlineStyle(value);
            }
        }

        class Context
        {
            readonly ITextBuilder builder;
            readonly FontDescriptor defaultFont;
            /// <summary>
            /// One entry per open element, left null until the element registers its first exit
            /// action.
            /// </summary>
            readonly Stack<List<Action>> onExit;

            public Context(ITextBuilder builder, FontDescriptor defaultFont)
            {
                this.builder = builder;
                this.defaultFont = defaultFont;

                onExit = new Stack<List<Action>>();
                // EnsureNewLine and HandleText compare against this same string, so breaks are
                // detected only when they use it.
                NewLine = Environment.NewLine;

                Lists = new Stack<ListContext>();
                Fonts = new Stack<FontDescriptor>();
            }

            public ITextBuilder Builder => builder;
            public FontDescriptor DefaultFont => defaultFont;

            public int Indent { get; set; }
            public string NewLine { get; set; }
            public Stack<ListContext> Lists { get; }
            public Stack<FontDescriptor> Fonts { get; }
            /// <summary>
            /// Top of the font stack, or the default when no font-changing element is open.
            /// </summary>
            public FontDescriptor CurrentFont => Fonts.TryPeek(out FontDescriptor top) ? top : defaultFont;

            public void StartElement()
            {
                // Must be paired with EndElement; ProcessNode brackets every non-comment node this
                // way.
                onExit.Push(null);
            }

            public void EndElement()
            {
                List<Action> onExitActions = onExit.Pop();
                if (onExitActions != null)
                {
                    // Runs actions last-registered first, e.g. for a block list the indent range
                    // is applied before the closing EnsureNewLine, so the trailing break lies
                    // outside the indent but inside the alignment and color ranges.
                    for (int i = onExitActions.Count - 1; i >= 0; i--)
                    {
                        onExitActions[i]();
                    }
                }
            }

            public void OnExit(Action action)
            {
                // Swaps the null placeholder for a real list on first use; calling this with no
                // element open makes Peek throw.
                List<Action> list = onExit.Peek();
                if (list == null)
                {
                    list = new List<Action>();
                    onExit.Pop();
                    onExit.Push(list);
                }

                list.Add(action);
            }
        }

        /// <summary>
        /// Dispatch is by node name, with text nodes named "#text"; a handler returning true would
        /// skip the children, but every handler here returns false.
        /// </summary>
        static readonly Dictionary<string, Func<Context, Element, bool>> Handlers = new Dictionary<string, Func<Context, Element, bool>>
        {
            ["li"] = HandleListItem,
            ["br"] = HandleHardBreak,
            ["a"] = HandleAnchor,
            ["s"] = HandleStrikeThrough,
            ["strong"] = HandleStrong,
            ["em"] = HandleEmphasis,
            ["u"] = HandleUnderline,
            ["h1"] = HandleHeading1,
            ["h2"] = HandleHeading2,
            ["h3"] = HandleHeading3,
            ["h4"] = HandleHeading4,
            ["h5"] = HandleHeading5,
            ["h6"] = HandleHeading6,
            ["#text"] = HandleText
        };

        static void ProcessNode(Context ctx, Element element)
        {
            // Comments are dropped before StartElement, so they push no exit frame.
            if (element.Node.NodeType == HtmlNodeType.Comment)
            {
                return;
            }

            ctx.StartElement();

            string colorString = element.Style["color"];
            if (!String.IsNullOrEmpty(colorString))
            {
                // Unparseable colors are ignored; a valid one is applied on exit across all text
                // the element produced, if any.
                if (Color.TryParseHtmlColorString(colorString, out Color color))
                {
                    OnExit(ctx, (start, length) => { ctx.Builder.SetColor(color, start, length); });
                }
            }

            if (BlockElements.Contains(element.Name))
            {
                // The opening break is added before the alignment start is captured, so the
                // aligned range begins on the new line.
                EnsureNewLine(ctx);
                string alignment = element.Style["text-align"];
                if (alignment != null)
                {
                    var start = ctx.Builder.Length;
                    ctx.OnExit(() =>
                    {
                        var length = ctx.Builder.Length - start;
                        ctx.Builder.SetAlignment(alignment, start, length);
                    });
                }

                ctx.OnExit(() => { EnsureNewLine(ctx); });
            }

            if (IndentElements.Contains(element.Name))
            {
                // Indent is raised before being captured, so a top-level list indents at level 1
                // and a nested one at level 2.
                ctx.Indent++;
                ctx.OnExit(() => { ctx.Indent--; });

                var start = ctx.Builder.Length;
                var indent = ctx.Indent;
                ctx.OnExit(() =>
                {
                    var length = ctx.Builder.Length - start;
                    if (length > 0)
                    {
                        ctx.Builder.Indent(indent, start, length);
                    }
                });
            }

            if (ListElements.Contains(element.Name))
            {
                ctx.Lists.Push(new ListContext());
                ctx.OnExit(() => { ctx.Lists.Pop(); });
            }

            // The handler runs before the children, and its exit actions, registered last, run
            // first when the element ends.
            if (!Handlers.TryGetValue(element.Name, out Func<Context, Element, bool> handler) || !handler(ctx, element))
            {
                foreach (HtmlNode childNode in element.Node.ChildNodes)
                {
                    ProcessNode(ctx, new Element(childNode));
                }
            }

            ctx.EndElement();
        }

        static bool HandleAnchor(Context ctx, Element element)
        {
            ITextBuilder builder = ctx.Builder;
            HtmlNode node = element.Node;
            // A blank or whitespace href adds no link; otherwise the element's text gets the link
            // and a fixed link color on exit.
            string url = node.GetAttributeValue("href", String.Empty).Trim();
            if (!String.IsNullOrEmpty(url))
            {
                var start = builder.Length;
                ctx.OnExit(() =>
                {
                    var length = ctx.Builder.Length - start;
                    ctx.Builder.SetLink(url, start, length);
                    ctx.Builder.SetColor(Color.FromHexString("#4571a7"), start, length);
                });
            }
            return false;
        }

        static bool HandleHardBreak(Context ctx, Element node)
        {
            ctx.Builder.Append(ctx.NewLine);
            return false;
        }

        static bool HandleListItem(Context ctx, Element element)
        {
            ITextBuilder builder = ctx.Builder;
            HtmlNode node = element.Node;
            // Relies on an enclosing ul or ol having pushed a ListContext.
            ListContext list = ctx.Lists.Peek();
            int itemIndex = ++list.ItemIndex;
            var markerStart = builder.Length;

            // Items under an ol are numbered from their counter, e.g. the third item gets "3.";
            // other parents get a bullet.
            if (node.ParentNode.Name == "ol")
            {
                builder.Append($"{itemIndex + 1}.");
            }
            else
            {
                var index = Math.Min(Bullets.Length, ctx.Indent) - 1;
                builder.Append(Bullets[index]);
            }

            builder.Append(' ');
            builder.Append(STX);
            // The marker, its space and STX take the font in effect where the item appears.
            builder.SetFont(ctx.CurrentFont, markerStart, builder.Length - markerStart);
            return false;
        }

        static bool HandleStrikeThrough(Context context, Element node)
        {
            ITextBuilder builder = context.Builder;
            var start = builder.Length;
            context.OnExit(() =>
            {
                var length = builder.Length - start;
                if (length > 0)
                {
                    builder.StrikeThrough(start, length);
                }
            });
            return false;
        }

        static bool HandleStrong(Context context, Element node)
        {
            // The with expression copies the current font, so bold nested inside emphasis yields
            // bold italic for text appended within.
            FontDescriptor bold = context.CurrentFont with { Bold = true };
            context.Fonts.Push(bold);
            var start = context.Builder.Length;
            context.OnExit(() =>
            {
                // Pops the font this element pushed; reverse exit order keeps the stack balanced
                // with nested pushes.
                var f = context.Fonts.Pop();
                var length = context.Builder.Length - start;
                context.Builder.SetFont(f, start, length);
            });
            return false;
        }

        static bool HandleEmphasis(Context context, Element node)
        {
            FontDescriptor italic = context.CurrentFont with { Italic = true };
            context.Fonts.Push(italic);
            var start = context.Builder.Length;
            context.OnExit(() =>
            {
                var f = context.Fonts.Pop();
                var length = context.Builder.Length - start;
                context.Builder.SetFont(f, start, length);
            });
            return false;
        }

        static bool HandleUnderline(Context context, Element node)
        {
            OnExit(context, (start, length) =>
            {
                context.Builder.Underline(start, length);
            });
            return false;
        }

        /// <summary>
        /// Captures the start offset now and calls action with the element's range on exit,
        /// skipping empty ranges.
        /// </summary>
        static void OnExit(Context context, Action<int, int> action)
        {
            ITextBuilder builder = context.Builder;
            var start = builder.Length;
            context.OnExit(() =>
            {
                var length = builder.Length - start;
                if (length > 0)
                {
                    action(start, length);
                }
            });
        }

        static bool HandleHeading1(Context context, Element node)
        {
            return HandleHeading(context, node, 2.0f);
        }

        static bool HandleHeading2(Context context, Element node)
        {
            return HandleHeading(context, node, 1.5f);
        }

        static bool HandleHeading3(Context context, Element node)
        {
            return HandleHeading(context, node, 1.17f);
        }

        static bool HandleHeading4(Context context, Element node)
        {
            return HandleHeading(context, node, 1.0f);
        }

        static bool HandleHeading5(Context context, Element node)
        {
            return HandleHeading(context, node, 0.83f);
        }

        static bool HandleHeading6(Context context, Element node)
        {
            return HandleHeading(context, node, 0.67f);
        }

        static bool HandleHeading(Context context, Element node, float fontSizeMultiplier)
        {
            FontDescriptor currentFont = context.CurrentFont;
            // Size scales the enclosing font, e.g. h2 under the 16-point default becomes 24-point
            // bold.
            FontDescriptor font = currentFont with { Bold = true, Size = currentFont.Size * fontSizeMultiplier };
            context.Fonts.Push(font);
            var start = context.Builder.Length;
            context.OnExit(() =>
            {
                var length = context.Builder.Length - start;
                // The range is set while the heading font is still on top, then the stack is
                // popped.
                context.Builder.SetFont(context.CurrentFont, start, length);
                context.Fonts.Pop();
            });
            return false;
        }

        static bool HandleText(Context context, Element element)
        {
            ITextBuilder builder = context.Builder;
            // Entities are decoded first, then every whitespace run, newlines included, becomes
            // one space, e.g. a line break plus indentation between two words turns into a single
            // space.
            string content = HtmlEntity.DeEntitize(element.Node.InnerText);
            content = WhitespaceRegex.Replace(content, " ");
            if (content.StartsWith(" "))
            {
                // A leading space is dropped at the start of output, after a line break or list
                // marker, or after existing whitespace, so spaces from adjacent nodes do not pile
                // up.
                if (builder.Length == 0 || builder.EndsWith(context.NewLine) || builder.EndsWith(STX) || builder.EndsWithWhiteSpace())
                {
                    content = content.TrimStart();
                }
            }
            if (!String.IsNullOrEmpty(content))
            {
                var start = builder.Length;
                builder.Append(content);
                // Only the just-appended text gets the current font, so each run keeps the font in
                // effect when it was added.
                builder.SetFont(context.CurrentFont, start, content.Length);
            }
            return false;
        }

        static void EnsureNewLine(Context ctx)
        {
            ITextBuilder builder = ctx.Builder;
            if (builder.Length == 0)
            {
                return;
            }

            // The builder is already at a line start, including just after a list marker, so no
            // break is added.
            if (builder.EndsWith(ctx.NewLine) || builder.EndsWith(STX))
            {
                return;
            }

            // Trailing whitespace is removed before the break, e.g. "Hello  " becomes "Hello" plus
            // NewLine; if only whitespace was present, nothing is appended.
            builder.TrimEnd();
            if (builder.Length > 0)
            {
                builder.Append(ctx.NewLine);
            }
        }

        #region Extension Methods

        static bool EndsWith(this ITextBuilder builder, string value)
        {
            if (builder.Length < value.Length)
            {
                return false;
            }
            // Compares from the last character backwards, stopping at the first mismatch.
            for (int i = 1; i <= value.Length; i++)
            {
                if (builder[builder.Length - i] != value[value.Length - i])
                {
                    return false;
                }
            }
            return true;
        }

        static bool EndsWith(this ITextBuilder builder, char c)
        {
            return builder.Length != 0 && builder[builder.Length - 1] == c;
        }

        static bool EndsWithWhiteSpace(this ITextBuilder builder)
        {
            return builder.Length != 0 && Char.IsWhiteSpace(builder[builder.Length - 1]);
        }

        static void TrimEnd(this ITextBuilder builder)
        {
            // Removes one trailing whitespace character at a time until a non-whitespace character
            // or an empty builder remains.
            while (builder.Length > 0 && Char.IsWhiteSpace(builder[builder.Length - 1]))
            {
                builder.Remove(builder.Length - 1, 1);
            }
        }

        #endregion

        static bool IsPlainText(HtmlDocument document)
        {
            // An empty parse or a single text node counts as plain text; any element or second
            // node sends the input through the tree walk.
            if (document.DocumentNode.ChildNodes.Count == 0)
            {
                return true;
            }
            if (document.DocumentNode.ChildNodes.Count == 1 && document.DocumentNode.ChildNodes[0].NodeType == HtmlNodeType.Text)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches runs of any whitespace, which HandleText collapses to one space.
        /// </summary>
        static readonly System.Text.RegularExpressions.Regex WhitespaceRegex =
            new System.Text.RegularExpressions.Regex(@"\s+");
    }

    public class Options
    {
        public string NewLine { get; set; }
    }
}
