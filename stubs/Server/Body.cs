// The plain stand-in of the app's server: a request's body as a document. JSON is kept as sent;
// form and multipart fields become an object of strings (a sent file, its file name).
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Web;

namespace Nornetix.Server;

public static class Body
{
    public static JsonNode? Read(string body, string? contentType)
    {
        if (string.IsNullOrWhiteSpace(body))
            return null;
        if (contentType?.StartsWith("application/x-www-form-urlencoded") == true)
        {
            var form = HttpUtility.ParseQueryString(body);
            return new JsonObject(form.AllKeys.Where(x => x != null).Select(x => KeyValuePair.Create(x!, (JsonNode?)form[x])));
        }

        if (contentType?.StartsWith("multipart/") == true)
        {
            var parts = new JsonObject();
            foreach (Match part in Regex.Matches(body, "name=\"?([^\";\\r\\n]+)\"?(?:; filename=\"?([^\";\\r\\n]*)\"?)?[^\\r\\n]*\\r\\n(?:[^\\r\\n]+\\r\\n)*\\r\\n(.*?)\\r\\n--", RegexOptions.Singleline))
                parts[part.Groups[1].Value] = part.Groups[2].Success ? part.Groups[2].Value : part.Groups[3].Value;
            return parts;
        }

        return JsonNode.Parse(body);
    }
}
