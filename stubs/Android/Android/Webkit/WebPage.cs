// Stand-in of Android for this project: the part of a WebView's engine that a device's touch needs,
// and no more. The page a WebView loads (its markup read with HtmlAgilityPack; no layout, no style,
// no DOM for script), its visible text, and a tap on it: the element whose text is touched, or the
// first around it, holding script in `onclick` or an `<a href="javascript:...">` has that script run
// with Jint, off the main thread as a device's page runs it, where each object the app added with
// AddJavascriptInterface(obj, name) stands under its name with its [JavascriptInterface] methods
// under their [Export] names.
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using Java.Interop;
using Jint;
using Jint.Native;
using Jint.Runtime;
using Jint.Runtime.Interop;

namespace Android.Webkit
{
    internal sealed class WebPage
    {
        static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(30) };

        readonly HtmlDocument document = new();

        WebPage(string markup) => document.LoadHtml(markup ?? "");

        public static WebPage Of(string markup) => new(markup);

        // A page that is not text (a video, a picture): its type and size, as the device holds it;
        // it has no text.
        public (string Type, long Size)? Media { get; private init; }

        // A page at an http(s) address, as the device fetches it, an error status's page too (null
        // where it can't be had). Its bytes are text unless its first ones hold a control character
        // no text holds (as a browser's sniffing tells binary from text).
        public static async Task<WebPage> LoadAsync(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var address) || address.Scheme is not ("http" or "https"))
                return null;
            try
            {
                using var answer = await Http.GetAsync(address);
                var bytes = await answer.Content.ReadAsByteArrayAsync();
                if (bytes.Take(512).Any(x => x is <= 0x08 or 0x0B or (>= 0x0E and <= 0x1A) or (>= 0x1C and <= 0x1F)))
                    return new WebPage(null) { Media = (answer.Content.Headers.ContentType?.MediaType, bytes.LongLength) };
                return new WebPage(await answer.Content.ReadAsStringAsync());
            }
            catch (Exception e) when (e is HttpRequestException or TaskCanceledException)
            {
                Util.Log.Error("WebView", $"{url}: {e.Message}");
                return null;
            }
        }

        // The text a person sees, one piece (a text between tags) a line.
        public IReadOnlyList<string> Texts =>
            document.DocumentNode.Descendants().Where(x => x.NodeType == HtmlNodeType.Text && Visible(x))
                .Select(x => Plain(x.InnerText)).Where(x => x.Length > 0).ToList();

        // A touch on the text: the script of the element showing it, or of the first one around it
        // holding script, runs; false when no such element shows that text.
        public bool Tap(string text, IReadOnlyDictionary<string, Java.Lang.Object> interfaces)
        {
            var script = document.DocumentNode.Descendants().Where(x => x.NodeType == HtmlNodeType.Element && Visible(x)
                    && string.Equals(Plain(x.InnerText), text.Trim(), StringComparison.OrdinalIgnoreCase))
                .Select(x => x.AncestorsAndSelf().Select(Script).FirstOrDefault(s => s != null)).FirstOrDefault(s => s != null);
            if (script == null)
                return false;
            Task.Run(() => Run(script, interfaces)).GetAwaiter().GetResult();
            return true;
        }

        static void Run(string script, IReadOnlyDictionary<string, Java.Lang.Object> interfaces)
        {
            var engine = new Engine();
            foreach (var (name, target) in interfaces)
            {
                var bound = new JsObject(engine);
                foreach (var method in target.GetType().GetMethods().Where(x => x.IsDefined(typeof(JavascriptInterfaceAttribute))))
                {
                    var exported = method.GetCustomAttribute<ExportAttribute>()?.Name ?? method.Name;
                    bound.Set(exported, new ClrFunction(engine, exported, (_, args) =>
                        JsValue.FromObject(engine, method.Invoke(target, method.GetParameters().Select((p, i) => Argument(args.ElementAtOrDefault(i), p.ParameterType)).ToArray()))));
                }

                engine.SetValue(name, bound);
            }

            try
            {
                engine.Execute(script);
            }
            catch (Exception e) when (e is JavaScriptException or Acornima.ParseErrorException)
            {
                // A device's page tells its console; the app goes on.
                Util.Log.Error("WebView", $"{script}: {e.Message}");
            }
        }

        // A script's value as the Java side takes it: a string, a number, a flag, or null.
        static object Argument(JsValue value, Type type) =>
            value == null || value.IsNull() || value.IsUndefined() ? (type.IsValueType ? Activator.CreateInstance(type) : null)
            : type == typeof(string) ? TypeConverter.ToString(value)
            : Convert.ChangeType(value.ToObject(), type, CultureInfo.InvariantCulture);

        static string Script(HtmlNode element)
        {
            if (element.GetAttributeValue("onclick", null) is { } onclick)
                return HtmlEntity.DeEntitize(onclick);
            var href = HtmlEntity.DeEntitize(element.GetAttributeValue("href", ""));
            return element.Name == "a" && href.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(href["javascript:".Length..]) : null;
        }

        static bool Visible(HtmlNode node) => !node.AncestorsAndSelf().Any(x => x.Name is "head" or "script" or "style" or "template" || x.Attributes.Contains("hidden"));

        static string Plain(string text) => Regex.Replace(HtmlEntity.DeEntitize(text), @"\s+", " ").Trim();
    }
}
