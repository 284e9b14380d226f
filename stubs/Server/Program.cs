// The plain stand-in of the app's server, which can't be had here: it listens on 127.0.0.1 at the
// port on its command line, serves the documents of data/*.json (Store), signs in the users of
// data/account.json (Tokens) and prints every request it answers.
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;
using Nornetix.Server;

var port = args.Length > 0 ? int.Parse(args[0]) : 8040;
var store = Store.Load(Path.Combine(AppContext.BaseDirectory, "data"));
var tokens = new Tokens(store);
var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"Server stand-in on http://127.0.0.1:{port}/ ({store.Count} routes)");

while (true)
{
    var context = await listener.GetContextAsync();
    _ = Task.Run(() => Answer(context));
}

void Answer(HttpListenerContext context)
{
    var request = context.Request;
    var path = Uri.UnescapeDataString(request.Url!.AbsolutePath).Trim('/');
    var query = HttpUtility.ParseQueryString(request.Url.Query);
    // The body's bytes, for a file uploaded in it, and its text.
    using var raw = new MemoryStream();
    request.InputStream.CopyTo(raw);
    var body = request.ContentEncoding.GetString(raw.ToArray());
    int status;
    JsonNode? answer;
    byte[]? upload = null;
    try
    {
        var sent = Body.Read(body, request.ContentType);
        if (path == "token")
            (status, answer) = tokens.Grant(sent as JsonObject ?? new JsonObject());
        else if (!store.IsPublic(request.HttpMethod, path) && !tokens.IsGiven(request.Headers["Authorization"]))
            (status, answer) = (401, new JsonObject { ["Message"] = "Authorization has been denied for this request." });
        else if ((upload = store.Upload(request.HttpMethod, path, request.ContentType, raw.ToArray())) != null)
            (status, answer) = (200, null);
        else
            (status, answer) = store.Answer(request.HttpMethod, path, query, sent);
    }
    catch (Exception e)
    {
        (status, answer) = (500, new JsonObject { ["Message"] = e.Message });
    }

    Console.WriteLine($"{request.HttpMethod} /{path}{request.Url.Query} {(path == "token" ? "" : body)} -> {status}".Replace("  ", " "));
    var file = store.AsFile(path, answer);
    // "{$base}" in a document is the stand-in's own address, as the server's absolute links start.
    var bytes = upload ?? Encoding.UTF8.GetBytes((file ?? answer?.ToJsonString() ?? "").Replace("{$base}", $"http://{request.Url.Authority}/"));
    context.Response.StatusCode = status;
    // A file uploaded is answered with the type it was uploaded with.
    context.Response.ContentType = upload != null ? store.UploadedType(path) ?? "application/octet-stream" : file != null ? "application/octet-stream" : "application/json; charset=utf-8";
    context.Response.ContentLength64 = bytes.Length;
    context.Response.OutputStream.Write(bytes);
    context.Response.Close();
}
