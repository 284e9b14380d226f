// The plain stand-in of the app's server: its state, the documents of data/*.json keyed by the
// routes the app calls. GET answers a document (a list filtered by the query's item fields and
// sliced by skip/take); POST adds to a list, answers the result a route holds, or stores an
// action's body where none is; PUT replaces (one with nothing sent keeps it), DELETE removes. A query sent as a POST or PUT ($queries)
// answers as a GET of the route it reads, as a GET of a route ($reads) does, filled from its query
// (a $reads template, {"route": template}, makes a path keeping no document of its own, and the paths below it, from the one read);
// a lookup ($finds) answers the item its field names; what a route is sent is also stored where
// another route reads it ($stores), and a DELETE also removes from another route's list the items
// its query's fields match ($removes); $lists names the routes below items that hold a list, empty
// until one is added. $searches names the query parameter (or a query's sent field) whose text the
// items a route answers hold, in any string field, nested too; $counts answers a route with a
// template whose routes ("route?field=value" for filters of its own) are each replaced by the count
// of that list's items the filters sent keep, or whose "{@route}" and "{#route}" take those items
// and their count (a keyword search's hits, in the page within its answer); $fields names, for a
// list, a filter's item field under another name or nested ("Speciality.Id"), and the sent body's
// fields, at any depth, it is filtered by (a POST query's or count's lookup); $votes counts a vote sent into its poll's results and marks
// the poll voted (Vote), and a rating's mean and count where named. A created item (added to a list, by a POST or a $stores template) takes one
// new Id in every list it joins, and a new Guid where a list's items carry one (its parts sent with an unset Id theirs, a PUT's
// too); a POST whose $stores add to a list answers the added item; a $stores "?Field" is set where the item has none, or adds
// to the list there the sent items it lacks. Routes of $queries, $stores, $lists, $fields and $votes may
// hold "*" for any one segment, and "{Field}" in what they name takes the sent field; a $stores
// target's "**" reaches an item by its Id at any depth, and one no stored route holds takes its "*"
// for a segment of any, "?field=value" keeping the objects whose fields match; a target's segment "field=value" reaches the item
// of the list there whose field holds the value (as the target's last, a new one where none does), and a template keyed by a
// sent field's value ({"{Field}": {value: ...}}) with no entry for the value sent keeps nothing. A GET of a $marks route sets fields on the
// items of a list its query's fields match (a message read); an $after route answers only the
// items whose time field is later than the time a query parameter sends; a $within route's tables
// keep the rows whose first cell's date is after the time one query parameter sends and not after another's; a $periods
// route's table answers a row per period of the kind its query names, each the sum of its dated rows (its "$" settings: the
// periods ending at today's, labels, a text after each sum, pages of the size a parameter sends, a template around them); a $tallies route answers
// a list's items its filters keep (filled from the path) counted by a field's value: a table of value/count rows under its
// labels, or the number of values (a poll option's voters' countries: their map and count).
// $files names the routes whose text answers as a file (a table as a plain page's), $uploads those a
// file is uploaded to (a multipart POST's file part), whose bytes their GET answers with the type they were uploaded with (the
// part's Content-Type; with no token where $public names "GET route"); "{$base}" in a template stays for the stand-in's address; $deletes what a DELETE
// removes instead of
// its route (the items its body or kind names, or the one value it names from a list of values, from each list a "*" reaches); $scores scores a test from its kept answers into
// its summaries (an object one adds the counts to its fields or sets them, "Each" one per question, on its own answer); $joins sets an answer's
// items' fields from another list, or a path a $reads template makes (its last match's field, mean or sum, or the count its filters keep; several summed;
// an object keyed by a field's values, "Map.{field}"),
// and a $counts template's object whose one key is "{@route}" makes each of those items in its shape;
// $lookups the lists whose GET answers not-found when no item matches the query; $ids the route below
// which a route's new Id goes on from the largest stored (a posted poll's, new among all polls);
// $whens what the objects a route reaches set, as $stores templates, once their fields hold its "?field=value" (a program completed).
// The data are written as of one day ($asof): as they load, every date in them (yyyy-MM-dd, alone or a date-time's day,
// in documents, declarations and templates) moves by the days from that day to the day the stand-in starts, so the app meets
// them on any day as it did on that day; dates sent and "{$now}" are not moved.
using System.Collections.Specialized;
using System.Net;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Web;

namespace Nornetix.Server;

public class Store
{
    static readonly string[] Paging = { "skip", "take" };
    readonly Dictionary<string, JsonNode?> _routes = new(StringComparer.OrdinalIgnoreCase);
    readonly HashSet<string> _public = new(StringComparer.OrdinalIgnoreCase);
    readonly HashSet<string> _files = new(StringComparer.OrdinalIgnoreCase);
    // $uploads: the routes a file is uploaded to, and the bytes kept at each path uploaded to.
    readonly List<string> _uploads = new();
    readonly Dictionary<string, byte[]> _uploaded = new(StringComparer.OrdinalIgnoreCase);
    // The type each was uploaded with: its multipart part's Content-Type.
    readonly Dictionary<string, string> _uploadedTypes = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, string> _queries = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, string> _finds = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, string> _reads = new(StringComparer.OrdinalIgnoreCase);
    readonly List<(string Route, string Target, JsonNode? Template)> _stores = new();
    // $whens: the objects a route reaches ("?field=value" what they must all hold), and what each then sets, as $stores do.
    readonly List<(string Route, string Target, JsonNode? Template)> _whens = new();
    readonly List<string> _lists = new();
    readonly Dictionary<string, string> _removes = new(StringComparer.OrdinalIgnoreCase);
    readonly List<(string Route, string List, JsonNode? Template)> _deletes = new();
    readonly List<(string Route, string Test, JsonArray Summaries)> _scores = new();
    readonly HashSet<string> _lookups = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, string> _searches = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, JsonNode?> _counts = new(StringComparer.OrdinalIgnoreCase);
    readonly List<(string Route, Dictionary<string, string> Fields)> _fields = new();
    readonly List<(string Route, string At, string[] From)> _joins = new();
    readonly List<(string Route, string Parameter, Dictionary<string, string> Orders)> _orders = new();
    readonly Dictionary<string, JsonObject> _votes = new(StringComparer.OrdinalIgnoreCase);
    // $tallies: a list's items counted by a field's value, as a table or the number of values.
    readonly Dictionary<string, JsonObject> _tallies = new(StringComparer.OrdinalIgnoreCase);
    // $drops: what an action of a route takes off a list, the one item its path (filled) names.
    readonly Dictionary<string, string> _drops = new(StringComparer.OrdinalIgnoreCase);
    // $ids: the route below which a route's new Id goes on from the largest stored (a posted poll's among all polls).
    readonly Dictionary<string, string> _ids = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, JsonObject> _marks = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, JsonObject> _after = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, JsonArray> _within = new(StringComparer.OrdinalIgnoreCase);
    // $periods: the query parameters whose values name a table's period or the column it keeps.
    readonly Dictionary<string, JsonObject> _periods = new(StringComparer.OrdinalIgnoreCase);
    // $reads made through a template ({"route": template}): a path keeping no document of its own, made from the one read.
    readonly Dictionary<string, JsonObject> _shaped = new(StringComparer.OrdinalIgnoreCase);
    readonly object _sync = new();
    // The request's own: its query, and the Id and Guid an item it creates takes in every list.
    NameValueCollection _query = new();
    string? _text;
    (JsonNode? Id, string Guid) _made;
    readonly HashSet<JsonArray> _joined = new(ReferenceEqualityComparer.Instance);

    public JsonArray Users { get; } = new();

    public int Count => _routes.Count;

    // The comment threads ($threads): route -> its kept list, the fields its items belong to it by,
    // and the name of the range's list.
    readonly List<(string Route, JsonObject Thread)> _threads = new();

    public static Store Load(string folder)
    {
        var store = new Store();
        // The declarations that name, for a route, the route or field it goes by.
        var named = new Dictionary<string, Dictionary<string, string>>
        {
            ["$queries"] = store._queries, ["$finds"] = store._finds, ["$reads"] = store._reads, ["$removes"] = store._removes,
            ["$searches"] = store._searches, ["$drops"] = store._drops, ["$ids"] = store._ids,
        };
        // The data are written as of one day ($asof), and their dates move to today (Moved).
        var days = Days(folder);
        foreach (var file in Directory.GetFiles(folder, "*.json").OrderBy(x => x, StringComparer.Ordinal))
        {
            foreach (var (key, value) in JsonNode.Parse(Moved(File.ReadAllText(file), days))!.AsObject())
            {
                if (key == "$users")
                    foreach (var user in value!.AsArray())
                        store.Users.Add(user!.DeepClone());
                else if (key == "$public")
                    store._public.UnionWith(value!.AsArray().Select(x => x!.GetValue<string>()));
                else if (key == "$files")
                    store._files.UnionWith(value!.AsArray().Select(x => x!.GetValue<string>()));
                else if (named.TryGetValue(key, out var names))
                    foreach (var (route, name) in value!.AsObject())
                        if (key == "$reads" && name is JsonObject { Count: 1 } shaped)
                            store._shaped[route] = shaped.DeepClone().AsObject();
                        else
                            names[route] = name!.GetValue<string>();
                else if (key == "$uploads")
                    store._uploads.AddRange(value!.AsArray().Select(x => x!.GetValue<string>()));
                else if (key == "$lists")
                    store._lists.AddRange(value!.AsArray().Select(x => x!.GetValue<string>()));
                else if (key is "$stores" or "$whens")
                    foreach (var (route, targets) in value!.AsObject())
                        foreach (var (target, template) in targets!.AsObject())
                            (key == "$stores" ? store._stores : store._whens).Add((route, target, template?.DeepClone()));
                else if (key == "$scores")
                    foreach (var (route, tests) in value!.AsObject())
                        foreach (var (test, summaries) in tests!.AsObject())
                            store._scores.Add((route, test, summaries!.AsArray()));
                else if (key == "$lookups")
                    store._lookups.UnionWith(value!.AsArray().Select(x => x!.GetValue<string>()));
                else if (key == "$deletes")
                    foreach (var (route, lists) in value!.AsObject())
                        foreach (var (list, template) in lists!.AsObject())
                            store._deletes.Add((route, list, template?.DeepClone()));
                else if (key == "$counts")
                    foreach (var (route, template) in value!.AsObject())
                        store._counts[route] = template?.DeepClone();
                else if (key is "$votes" or "$tallies")
                    foreach (var (route, vote) in value!.AsObject())
                        (key == "$votes" ? store._votes : store._tallies)[route] = vote!.DeepClone().AsObject();
                else if (key == "$fields")
                    foreach (var (route, fields) in value!.AsObject())
                        store._fields.Add((route, fields!.AsObject().ToDictionary(x => x.Key, x => x.Value!.GetValue<string>(), StringComparer.OrdinalIgnoreCase)));
                else if (key == "$threads")
                    foreach (var (route, thread) in value!.AsObject())
                        store._threads.Add((route, thread!.DeepClone().AsObject()));
                else if (key == "$joins")
                    foreach (var (route, joins) in value!.AsObject())
                        foreach (var (at, from) in joins!.AsObject())
                            store._joins.Add((route, at, from is JsonArray many ? many.Select(x => x!.GetValue<string>()).ToArray() : [from!.GetValue<string>()]));
                else if (key == "$orders")
                    foreach (var (route, parameters) in value!.AsObject())
                        foreach (var (parameter, orders) in parameters!.AsObject())
                            store._orders.Add((route, parameter, orders!.AsObject().ToDictionary(x => x.Key, x => x.Value!.GetValue<string>(), StringComparer.OrdinalIgnoreCase)));
                else if (key is "$marks" or "$after")
                    foreach (var (route, marks) in value!.AsObject())
                        (key == "$marks" ? store._marks : store._after)[route] = marks!.AsObject();
                else if (key == "$within")
                    foreach (var (route, bounds) in value!.AsObject())
                        store._within[route] = bounds!.AsArray();
                else if (key == "$periods")
                    foreach (var (route, periods) in value!.AsObject())
                        store._periods[route] = periods!.AsObject();
                else if (!key.StartsWith('$'))
                    store.Add(key.Trim('/'), value?.DeepClone());
            }
        }

        return store;
    }

    // The data are written as of one day, "$asof" in a data file: the days from it to the day the stand-in
    // starts, which every date in the data (documents, declarations and templates) moves by as they load,
    // so the app, reading its clock, meets them on any day as it did on that day.
    static int Days(string folder) =>
        Directory.GetFiles(folder, "*.json").Select(x => JsonNode.Parse(File.ReadAllText(x))!["$asof"]?.GetValue<string>()).FirstOrDefault(x => x != null) is { } asof
            ? (DateTime.Today - DateTime.ParseExact(asof, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)).Days : 0;

    // Each date (yyyy-MM-dd, alone or a date-time's day, its time and zone kept) moved by whole days;
    // what only looks like one (not a real day, within a word or number) stays. Dates sent and "{$now}" are not moved.
    static string Moved(string text, int days) => days == 0 ? text
        : Regex.Replace(text, @"(?<![\w-])\d{4}-\d{2}-\d{2}(?!\d)", x => DateTime.TryParseExact(x.Value, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var day)
            ? day.AddDays(days).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) : x.Value);

    // Two areas' lists at one route join (arrays, or the Items of objects), in the files' order;
    // another document replaces.
    void Add(string route, JsonNode? value)
    {
        if (_routes.TryGetValue(route, out var known) && Items(known) is { } list && Items(value) is { } more && known!.GetValueKind() == value!.GetValueKind())
            foreach (var item in more.ToList())
                list.Add(item?.DeepClone());
        else
            _routes[route] = value;
    }

    // A $public route may hold "*" for one segment, and begin with the one method it is public for
    // ("GET route": the bytes uploaded there, as an image or video loader fetches them, with no token).
    public bool IsPublic(string method, string path) =>
        _public.Any(x => x.Split(' ') is [var only, var route] ? only == method && Matches(route, path) : Matches(x, path));

    // A file's route ($files, "*" for one segment) answers its text document as the file's bytes, not as
    // JSON, and a table (rows of cells under a row of labels) as a plain page holding it.
    public string? AsFile(string path, JsonNode? answer) => !_files.Any(x => Matches(x, path)) ? null
        : answer is JsonValue value && value.TryGetValue<string>(out var text) ? text
        : answer is JsonArray rows ? "<!DOCTYPE html><html><body><table>" + string.Concat(rows.OfType<JsonArray>().Select((row, i) => "<tr>"
            + string.Concat(row.Select(x => i == 0 ? $"<th>{WebUtility.HtmlEncode(x?.ToString())}</th>" : $"<td>{WebUtility.HtmlEncode(x?.ToString())}</td>")) + "</tr>")) + "</table></body></html>"
        : null;

    // A file uploaded to a route $uploads names (the file part of a multipart POST) is kept as its
    // bytes, which a GET of that path answers (a case's picture or video at its Url) and a DELETE takes off.
    public byte[]? Upload(string method, string path, string? type, byte[] body)
    {
        lock (_sync)
        {
            if (!_uploads.Any(x => Matches(x, path)))
                return null;
            if (method == "POST" && Regex.Match(type ?? "", "^multipart/.*boundary=\"?([^\";]+)") is { Success: true } multipart
                && Regex.Match(System.Text.Encoding.Latin1.GetString(body), "--" + Regex.Escape(multipart.Groups[1].Value) + "\r\n((?:[^\r\n]+\r\n)*?[^\r\n]*filename=[^\r\n]*\r\n(?:[^\r\n]+\r\n)*)\r\n(.*?)\r\n--" + Regex.Escape(multipart.Groups[1].Value), RegexOptions.Singleline) is { Success: true } file)
            {
                _uploaded[path] = System.Text.Encoding.Latin1.GetBytes(file.Groups[2].Value);
                if (Regex.Match(file.Groups[1].Value, @"^Content-Type:\s*([^\r\n]+)", RegexOptions.Multiline | RegexOptions.IgnoreCase) is { Success: true } uploaded)
                    _uploadedTypes[path] = uploaded.Groups[1].Value.Trim();
                else
                    _uploadedTypes.Remove(path);
            }

            if (method == "DELETE")
            {
                _uploaded.Remove(path);
                _uploadedTypes.Remove(path);
            }

            return method == "GET" ? _uploaded.GetValueOrDefault(path) : null;
        }
    }

    // The type a file kept at the path was uploaded with, none where its part named none.
    public string? UploadedType(string path)
    {
        lock (_sync)
            return _uploadedTypes.GetValueOrDefault(path);
    }

    public (int, JsonNode?) Answer(string method, string path, NameValueCollection query, JsonNode? sent)
    {
        lock (_sync)
        {
            if (!Resolve(path, out _) && _lists.Any(x => Matches(x, path)))
                _routes[path] = new JsonArray();
            // A sent list of objects is stored through a template item by item; a list of values is kept
            // whole. A $stores route may name the one method it is for ("DELETE route": what a DELETE
            // takes off, a tag); others are for POST and PUT.
            var stores = _stores.Select(x => x.Route.Split(' ') is [var only, var route] ? (Route: only == method ? route : null, x.Target, x.Template) : (Route: method is "POST" or "PUT" ? x.Route : null, x.Target, x.Template))
                .Where(x => x.Route != null && Matches(x.Route, path))
                .SelectMany(x => (x.Template != null && sent is JsonArray many && many.All(y => y is JsonObject) ? many.ToArray() : [sent]).Select(one => (x.Target, x.Route, x.Template, Sent: one))).ToList();
            // A target is filled once the new Id is known, so "{$id}" in it names the created item.
            string Target(string target, string route, JsonNode? one) => Fill(JsonValue.Create(target), one, Wild(route, path))!.ToString();
            _query = query;
            _text = _searches.TryGetValue(path, out var searched) ? Text(searched, query, sent) : null;
            _made = (null, Guid.NewGuid().ToString());
            _made = (stores.Select(x => Target(x.Target, x.Route, x.Sent)).Prepend(path).Select(x => Resolve(x, out var list) ? Items(list) : null).FirstOrDefault(x => x != null) is { } first ? NewId(first) : null, _made.Guid);
            // A route $ids names goes on from the largest number stored below the route it names, so its Id is new among them all.
            if (_ids.FirstOrDefault(x => Matches(x.Key, path)).Value is { } below && long.TryParse(_made.Id?.ToString(), out var local))
                _made.Id = Math.Max(local, _routes.Keys.Where(x => x.StartsWith(below + "/", StringComparison.OrdinalIgnoreCase)).Select(x => long.TryParse(x[(below.Length + 1)..].Split('/')[0], out var n) ? n + 1 : 0).DefaultIfEmpty(0).Max());
            JsonNode? created = null;
            _joined.Clear();
            foreach (var (target, route, template, one) in stores)
            {
                // A POST's parts take the Ids its added item gives them, in what its $stores keep too (a PUT's new parts too: a case's procedure added on Edit).
                var filled = template == null ? sent : Fill(template, method is "POST" or "PUT" ? Parts(one?.DeepClone()) : one, Wild(route, path));
                // A template keyed by a sent field's value with no entry for the value sent keeps nothing (a picture filed by its stage).
                if (filled == null && template is JsonObject { Count: 1 } keyed && Regex.IsMatch(keyed.First().Key, @"^\{[^{}]*\}$"))
                    continue;
                var stored = StoreAt(Target(target, route, one), filled);
                created ??= stored;
            }

            if (method == "POST" && _votes.FirstOrDefault(x => Matches(x.Key, path)) is { Value: { } vote } voting)
                return Vote(vote, sent, Wild(voting.Key, path)) is { } results ? (200, results) : (404, null);
            if (method == "DELETE" && _removes.TryGetValue(path, out var from) && Resolve(from, out var listed) && Items(listed) is { } items)
                foreach (var gone in items.Where(x => x is JsonObject item && Matched(item, query)).ToList())
                    items.Remove(gone);
            if (method == "DELETE" && _deletes.Where(x => Matches(x.Route, path)).ToList() is { Count: > 0 } deletes)
            {
                // A delete that names its items ($deletes: by its body's fields, or all of a kind)
                // removes from the list those whose fields hold each of the template's, and only those;
                // the list's "{1}" takes the route's "*" (a test's answers: its results deleted, the test kept),
                // a "*" left in it each item there (every topic's notes).
                // A template that is one value removes that value from a list of values (a picture's id from its page's sections).
                foreach (var (route, list, template) in deletes)
                    foreach (var all in Every(Fill(JsonValue.Create(list), sent, Wild(route, path))!.ToString()))
                        if (Fill(template, sent, Wild(route, path)) is JsonObject named)
                            foreach (var gone in all.Where(x => x is JsonObject item && named.All(y => y.Value is JsonValue && Same(Field(item, y.Key), y.Value.ToString()))).ToList())
                                all.Remove(gone);
                        else if (Fill(template, sent, Wild(route, path)) is JsonValue value)
                            foreach (var gone in all.Where(x => x is JsonValue && Same(x, value.ToString())).ToList())
                                all.Remove(gone);
                return (200, null);
            }

            foreach (var (route, test, summaries) in _scores.Where(x => method is "POST" or "PUT" && Matches(x.Route, path)))
                Score(Fill(JsonValue.Create(test), sent, Wild(route, path))!.ToString(), Fill(summaries, sent, Wild(route, path))!.AsArray());
            Settle();
            if (method == "GET" && _lookups.Contains(path) && Resolve(path, out var looked) && Items(looked) is { } looks && !looks.Any(x => x is JsonObject item && Matched(item, query)))
                // A lookup ($lookups) that no item answers is not found.
                return (404, null);
            // An action that settles an item (a graded ticket) takes it off the list that showed it.
            if (method is "POST" or "PUT")
                foreach (var (route, item) in _drops.Where(x => Matches(x.Key, path)))
                    if (Resolve(Fill(JsonValue.Create(item), sent, Wild(route, path))!.ToString(), out var dropped) && dropped?.Parent is JsonArray holder)
                        holder.Remove(dropped);
            if (method == "GET" && _marks.TryGetValue(path, out var marks))
                Mark(marks, query);
            if (_counts.TryGetValue(path, out var counted))
                return (200, Counted(counted, query, sent));
            if (method == "GET" && _tallies.FirstOrDefault(x => Matches(x.Key, path)) is { Value: { } tally } tallied)
                return (200, Tally(tally, Wild(tallied.Key, path)));
            if (method == "GET" && _threads.FirstOrDefault(x => Matches(x.Route, path)) is { Thread: { } thread } threaded)
                return (200, Thread(thread, query, Wild(threaded.Route, path)));
            var (at, asks) = (path, (JsonNode?)null);
            if (method == "GET" && _reads.FirstOrDefault(x => Matches(x.Key, path)) is { Value: { } shows } reading)
            {
                // A route read may carry "?field=value" filters of its own, and "{1}" its path's "*" segments.
                var read = Fill(JsonValue.Create(shows), new JsonObject(query.AllKeys.OfType<string>().Select(x => KeyValuePair.Create(x, (JsonNode?)query[x]))), Wild(reading.Key, path))!.ToString().Split('?', 2);
                (at, query) = (read[0], read.Length > 1 ? new NameValueCollection(query) { HttpUtility.ParseQueryString(read[1]) } : query);
            }

            // A $reads template makes a path that keeps no document of its own (the one asked, or the route a $reads names for it).
            if (method == "GET" && Shaped(at) is { } shaped)
                return (200, shaped);

            if (method is "POST" or "PUT" && _queries.FirstOrDefault(x => Matches(x.Key, path)) is { Value: { } reads } asked)
                (method, at, asks) = ("GET", Fill(JsonValue.Create(reads), sent, Wild(asked.Key, path))!.ToString(), sent);
            // A PUT's parts sent with an unset Id get theirs in what it keeps and answers too, as in its $stores (an option added on a poll's Edit).
            if (method == "PUT")
                Parts(sent);
            var found = Resolve(at, out var node);
            switch (method)
            {
                case "GET" when found && _finds.TryGetValue(path, out var by) && query[by] is { } wanted:
                    // A lookup by one field answers the first item that has it.
                    return Items(node)?.FirstOrDefault(x => x is JsonObject item && Same(Field(item, by), wanted)) is { } one ? (200, one.DeepClone()) : (404, null);
                case "GET" when found && _periods.FirstOrDefault(x => Matches(x.Key, path)).Value is { } periods:
                    return (200, Periods(periods, query, node));
                case "GET":
                    return found ? (200, Within(path, query, Joined(path, Page(node, After(path, query, Ordered(path, query, Filter(Items(node), at, query, asks, _text))), query)))) : (404, null);
                case "POST" when found && Items(node) is { } list && _joined.Contains(list):
                    // Its $stores template made the item it adds.
                    return (200, created);
                case "POST" when found && Items(node) is { } list:
                    // A sent list adds each of its items, and the added ones answer.
                    var added = (sent as JsonArray)?.Select(x => Add(list, x)).ToArray();
                    return (200, added != null ? new JsonArray(added) : Add(list, sent));
                case "POST" when found && node != null:
                    // A route holding its result (a count, a created test's code) answers it.
                    return (200, node.DeepClone());
                case "POST" when sent == null && Subject(path) is { } subject:
                    // An action with nothing sent (start, complete...) answers what it acts on, as its
                    // GET does ($joins), or the item its $stores made (a new deck's take).
                    return (200, created?.DeepClone() ?? Joined(path[..path.LastIndexOf('/')], subject.DeepClone()));
                case "PUT" when found && Items(node) is { } list && sent is JsonObject put && list.OfType<JsonObject>().FirstOrDefault(x => Same(Field(x, "Id"), Field(put, "Id")?.ToString() ?? "")) is { } old:
                    // An item put to its list replaces the one of its Id.
                    Replace(list, old, sent.DeepClone());
                    return (200, sent.DeepClone());
                case "PUT" when !found && Subject(path) is { } subject:
                    // An action's body put under an item (a grade) is stored, and the item answers.
                    _routes[path] = sent?.DeepClone();
                    return (200, subject.DeepClone());
                case "PUT" when found && sent == null:
                    // A PUT with nothing sent (a case's topic linked again) keeps what it names, and answers it.
                    return (200, node?.DeepClone());
                case "POST":
                case "PUT":
                    if (found && node?.Parent is { } parent)
                        Replace(parent, node, Keep(node, sent));
                    else
                        _routes[path] = Keep(node, sent);
                    return (200, created ?? sent?.DeepClone());
                case "DELETE" when found || stores.Count > 0:
                    // A delete whose $stores set the item it names (a message moved to Deleted) keeps it so.
                    if (stores.Any(x => Target(x.Target, x.Route, x.Sent) == path))
                        return (200, null);
                    if (node?.Parent is JsonArray owner)
                        owner.Remove(node);
                    else
                        _routes.Remove(path);
                    return (200, null);
                case "DELETE" when stores.Count > 0:
                    // A delete whose $stores ("DELETE route") keep what it undoes (an untagged item).
                    return (200, null);
                default:
                    return (404, null);
            }
        }
    }

    // A $reads template ({"route": template}) makes a path that keeps no document of its own from the document its route
    // reads, filled in as a $stores template is (a case's draft from its page, until a draft is kept), and a path below
    // it through what it makes (a case's polls from its page's linked polls, one of them by its Id).
    JsonNode? Shaped(string path)
    {
        var segments = path.Split('/');
        foreach (var (route, shape) in _shaped)
        {
            var depth = route.Split('/').Length;
            var made = string.Join('/', segments.Take(depth));
            if (Matches(route, made) && !Resolve(made, out _) && Resolve(Fill(JsonValue.Create(shape.First().Key), null, Wild(route, made))!.ToString(), out var source) && source != null)
                return Walk(Joined(made, Fill(shape.First().Value, source, Wild(route, made))), segments[depth..]);
        }

        return null;
    }

    // $joins: a field of the items an answer lists (or of an object in it) is read from the last
    // item (the latest saved) of another list whose fields match theirs, as a take's records'
    // mastery from the marks saved for their cards: "Records.Mastery": "5/api/selfprogress/Card?id={CardId}#progress";
    // a route with no filters names its last item, or the one object there (a poll's "5/api/poll/{Id}#Voted"); with no
    // "#field", the count of the list's items its filters keep (dotted too): "CommentsCount": "5/api/comments?Target.Id={Id}";
    // "#~path" the mean of the numbers at a dotted path in that item, read as a GET of it answers it
    // (a deck's mastery from its last take's records: "5/api/cardsettake?CardSet.Id={CardSet.Id}&order=Done#~Records.Mastery",
    // the last by the order $orders gives "order=Done"); "#+path" the sum of the numbers or time spans at a path
    // through all the items its filters keep (the sessions' time: "4/api/smartlearning/sessions#+Responses.TimeSpent.Duration").
    // "{..field}" is read from the objects holding the item, in the answer and above it where it is stored (a day's progress
    // reads its day's topics); a field reaching several values (through a list) names a source for each, and the values
    // of several sources (a list of them too: a day's activities, its questions and cards) are summed; an object counts as one item;
    // "{A}/{B}" is the percent of two of its fields, at most 100 (a day's completion, "{CompletedActivitiesCount}/{ScheduledActivitiesCount}"),
    // and "{A}..{B}" the days from date A through date B, none before A (a plan's days to now, "{..StartDate}..{$now}").
    // A target "Map.{field}" (".Name" after it) is an object keyed by each value "{field}" reaches, each key's value (or its
    // object's Name) read from the sources with that value for "{field}" (a day's videos' progress by Id,
    // "Progress.Videos.{..Videos.Video.Id}": "5/api/content/Video/{..Videos.Video.Id}/userattributes#Progress");
    // an object a "#field" names, and the items "#+" sums, are read as their own GET answers them (a plan's days' counts),
    // as is a source a $reads template makes (a plan's days as its plan lists them, "Plan.Days": "4/api/userstudyplans/{..Id}/Plan/Days#@").
    JsonNode? Joined(string path, JsonNode? answer)
    {
        Resolve(path, out var stored);
        foreach (var (_, at, from) in _joins.Where(x => Matches(x.Route, path)))
        {
            if (Regex.Match(at, @"^(?:(.*?)\.)?([^.{}]+)\.(\{[^{}]*\})(?:\.([^.{}]+))?$") is { Success: true } keyed)
            {
                foreach (var owner in Reach(answer, keyed.Groups[1].Value.Split('.', StringSplitOptions.RemoveEmptyEntries)))
                    Keyed(owner, keyed.Groups, from, Up(owner).Concat(Up(stored?.Parent)).OfType<JsonObject>().ToList());
                continue;
            }

            var end = Math.Max(at.LastIndexOf('.'), 0);
            // The items of a list there, or the one object there (a take's deck), through lists (a guide's sections' skills).
            foreach (var item in Reach(answer, at[..end].Split('.', StringSplitOptions.RemoveEmptyEntries)))
                Set(item, at[(at.LastIndexOf('.') + 1)..], from, Up(item).Concat(Up(stored?.Parent)).OfType<JsonObject>().ToList());
        }

        return answer;

        void Set(JsonObject item, string field, IEnumerable<string> from, List<JsonObject> holders)
        {
            var values = from.SelectMany(x => Named(x, holders)).Select(Value).Where(x => x != null).ToList();
            var value = values.Count == 1 ? values[0] : Sum(new JsonArray(values.Select(x => x!.DeepClone()).ToArray()));
            if (value != null)
                item[Name(item, field)] = value.DeepClone();
        }

        // "Map.{field}": the map's key for each value "{field}" reaches, with its value, or with an object whose Name is set.
        void Keyed(JsonObject owner, GroupCollection target, string[] from, List<JsonObject> holders)
        {
            if (Field(owner, target[2].Value) is not JsonObject keys)
                owner[Name(owner, target[2].Value)] = keys = new JsonObject();
            foreach (var key in Named(target[3].Value, holders).Where(x => x != "").Distinct())
            {
                var into = keys;
                if (target[4].Success && (into = Field(keys, key) as JsonObject) == null)
                    keys[key] = into = new JsonObject();
                Set(into, target[4].Success ? target[4].Value : key, from.Select(x => x.Replace(target[3].Value, key)), target[4].Success ? holders.Prepend(into).ToList() : holders);
            }
        }

        JsonNode? Value(string named)
        {
            // Two numbers "A/B" (the item's own fields filled in): A's percent of B, at most 100 (a day's completion).
            if (Regex.Match(named, @"^(\d+)/(\d+)$") is { Success: true } of)
                return JsonValue.Create(int.Parse(of.Groups[2].Value) > 0 ? Math.Min(100, 100 * int.Parse(of.Groups[1].Value) / int.Parse(of.Groups[2].Value)) : 0);
            // Two dates "A..B": the days from A through B, none where B is before A (a plan's days up to now).
            if (Regex.Match(named, @"^(.+?)\.\.(.+)$") is { Success: true } range
                && DateTime.TryParse(range.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out var first)
                && DateTime.TryParse(range.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out var last))
                return JsonValue.Create(Math.Max(0, (last.Date - first.Date).Days + 1));
            var source = named.Split('#');
            var route = source[0].Split('?');
            var filters = HttpUtility.ParseQueryString(route.Length > 1 ? route[1] : "");
            // A path a $reads template makes (a plan's days as its plan lists them) is read as its GET answers it.
            if (!Resolve(route[0], out var node) && (node = Shaped(route[0])) == null)
                return null;
            // The last item its filters match (all, where no item carries them), in the order its $orders give.
            var carried = Items(node) is { } all && filters.AllKeys.Any(x => x != null && all.Any(y => At(y, x) != null));
            var match = Items(node) is { } listed ? Ordered(route[0], filters, listed.ToList())!.OfType<JsonObject>().LastOrDefault(x => !carried || Matched(x, filters)) : node as JsonObject;
            var value = source.Length < 2 ? JsonValue.Create(Filter(Items(node) ?? (node is JsonObject one ? [one.DeepClone()] : null), route[0], filters, null, null)?.Count ?? 0)
                // "#@field": that field of every item its filters keep, as a list (a row's pictures); "#@" the items.
                : source[1].StartsWith('@') ? new JsonArray((Items(node)?.OfType<JsonObject>().Where(x => route.Length < 2 || Matched(x, filters)) ?? []).Select(x => (source[1].Length > 1 ? At(x, source[1][1..]) : x)?.DeepClone()).ToArray())
                // "#+path": the sum of the numbers, or time spans, at a path through every item its filters keep (the sessions' time spent).
                : source[1].StartsWith('+') ? Sum(At(new JsonArray(Filter(Items(node), route[0], filters, null, null)?.Select(x => x is JsonObject row ? Joined($"{route[0]}/{Field(row, "Id")}", row.DeepClone()) : x?.DeepClone()).ToArray() ?? []), source[1][1..]))
                : match == null ? null : !source[1].StartsWith('~') ? Field(Items(node) == null ? (JsonObject)Joined(route[0], match.DeepClone())! : match, source[1])
                : At(Joined($"{route[0]}/{Field(match, "Id")}", match.DeepClone()), source[1][1..]) is JsonArray { Count: > 0 } numbers
                    ? JsonValue.Create((int)Math.Round(numbers.Average(x => double.TryParse(x?.ToString(), System.Globalization.CultureInfo.InvariantCulture, out var n) ? n : 0))) : null;
            return value;
        }
    }

    static IEnumerable<JsonNode> Up(JsonNode? node)
    {
        for (; node != null; node = node.Parent)
            yield return node;
    }

    // A join's source with each "{field}" filled from the item, "{..field}" from the first object holding it that reaches it
    // ("{$now}" the time); a list of values names a source for each (none for an empty one), nothing found fills nothing.
    static IEnumerable<string> Named(string source, List<JsonObject> holders)
    {
        if (Regex.Match(source, @"\{(\.\.)?([^{}]*)\}") is not { Success: true } field)
            return [source];
        var value = field.Groups[2].Value == "$now" ? JsonValue.Create(DateTime.UtcNow.ToString("o"))
            : (field.Groups[1].Success ? holders.Skip(1) : holders.Take(1)).Select(x => At(x, field.Groups[2].Value)).FirstOrDefault(x => x != null);
        return (value is JsonArray many ? many.Select(x => x?.ToString()) : [value?.ToString()])
            .SelectMany(x => Named(source[..field.Index] + x + source[(field.Index + field.Length)..], holders));
    }

    // The sum of a list's numbers, or of its time spans ("00:04:05.5"), as a time span; none where the list holds none.
    static JsonNode? Sum(JsonNode? values) => values is not JsonArray { Count: > 0 } all ? null
        : all.All(x => x?.ToString().Contains(':') == true) ? JsonValue.Create(new TimeSpan(all.Sum(x => TimeSpan.TryParse(x!.ToString(), System.Globalization.CultureInfo.InvariantCulture, out var span) ? span.Ticks : 0)).ToString())
        : JsonValue.Create(all.Sum(x => double.TryParse(x?.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var n) ? n : 0));

    // The objects at a dotted path: a list's items or the one object there, through lists on the way.
    static IEnumerable<JsonObject> Reach(JsonNode? node, string[] names) => names switch
    {
        [] => node is JsonObject one && Items(one) == null ? [one] : Items(node)?.OfType<JsonObject>() ?? [],
        _ when node is JsonArray list => list.SelectMany(x => Reach(x, names)),
        [var name, .. var rest] => node is JsonObject obj ? Reach(Field(obj, name), rest) : [],
    };

    // $orders: a list ordered by the field that its query's parameter names for the value sent, "-"
    // before it for the largest first (numbers by value, other fields by text, as ISO dates sort):
    // "order": {"Recent": "-CreatedOn", "Popular": "-ViewsCount"}.
    List<JsonNode?>? Ordered(string path, NameValueCollection query, List<JsonNode?>? items)
    {
        foreach (var (_, parameter, orders) in _orders.Where(x => Matches(x.Route, path)))
        {
            // A parameter "*" orders every answer, by its value "*".
            if (items == null || (parameter == "*" ? "*" : query[parameter]) is not { } chosen || !orders.TryGetValue(chosen, out var by))
                continue;
            var keyed = items.Select(x => (Item: x, Text: At(x, by.TrimStart('-'))?.ToString().Trim('"') ?? "")).Select(x => (x.Item, Number: double.TryParse(x.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var n) ? n : double.MinValue, x.Text));
            items = (by.StartsWith('-') ? keyed.OrderByDescending(x => (x.Number, x.Text)) : keyed.OrderBy(x => (x.Number, x.Text))).Select(x => x.Item).ToList();
        }

        return items;
    }

    // What another route was sent, kept where this one reads it: added to a list (the added item
    // answers), its fields set on an item, or stored as the route's document.
    JsonNode? StoreAt(string target, JsonNode? item)
    {
        if (target.Split("/**/") is [var route, var id])
        {
            StoreBelow(route, id, item);
            return null;
        }

        // A segment "field=value" reaches the item of the list there whose field holds the value, and nothing is kept where the path reaches nothing.
        var chosen = target.Split('?')[0].Split('/').Any(x => x.Contains('='));
        JsonNode? node = null;
        if (chosen && !Chosen(target, out node))
            return null;
        if (!chosen && !Resolve(target, out node) && target.Contains('*'))
            // Where no stored route holds it, its "*" stands for a segment of any (each program holding a test).
            foreach (var reached in Reached(target))
                Set(reached, item as JsonObject ?? []);
        else if (node == null)
            _routes[target] = item?.DeepClone();
        else if (Items(node) is { } list && item is not JsonArray)
        {
            _joined.Add(list);
            return Add(list, item);
        }
        else if (node is JsonObject known && item is JsonObject fields)
            Set(known, fields);
        else if (node?.Parent is { } parent)
            Replace(parent, node, item?.DeepClone());
        else
            _routes[target] = item?.DeepClone();
        return null;
    }

    // Fields set on a stored item: "?Field" only where the item has none (a test's first start), or, where it holds a list, the
    // sent items whose first field's value none of its items holds (a poll's results, an entry for an option added on Edit).
    static void Set(JsonObject known, JsonObject fields)
    {
        foreach (var (key, value) in fields)
            if (!key.StartsWith('?') || IsUnset(Field(known, key[1..])))
                known[Name(known, key.TrimStart('?'))] = value?.DeepClone();
            else if (Field(known, key[1..]) is JsonArray list && value is JsonArray sent)
                foreach (var one in sent.OfType<JsonObject>().Where(x => x.FirstOrDefault() is var first && !list.OfType<JsonObject>().Any(y => Same(Field(y, first.Key), first.Value?.ToString() ?? ""))))
                    list.Add(one.DeepClone());
    }

    // A target's segments "field=value" (the value filled from what was sent) each reach the item of the list there whose
    // field holds the value; as the target's last, a new item {field: value} is added where none does (a page's section of a
    // picture's stage, made when missing). False where the path reaches nothing.
    bool Chosen(string target, out JsonNode? node)
    {
        var segments = target.Split('/');
        var length = Enumerable.Range(1, segments.Length).LastOrDefault(x => _routes.ContainsKey(string.Join('/', segments.Take(x))));
        node = length == 0 ? null : _routes[string.Join('/', segments.Take(length))];
        for (var i = length; i < segments.Length && node != null; i++)
        {
            if (segments[i].Split('=', 2) is [var field, var value] && Items(node) is { } list)
            {
                node = list.OfType<JsonObject>().FirstOrDefault(x => Same(Field(x, field), value));
                if (node == null && i == segments.Length - 1)
                    list.Add(node = new JsonObject { [field] = long.TryParse(value, out var number) ? JsonValue.Create(number) : JsonValue.Create(value) });
            }
            else
                node = Walk(node, [segments[i]]);
        }

        return length > 0 && node != null;
    }

    // A vote sent (one, or a list of them) is counted into its poll's results: the declaration's
    // Poll names where the poll is (a "*" stands for any stored route's segment), Option the option
    // voted for, Results the path of its results within the poll (entries by OptionId with Count
    // and Total, and IsCurrentUserChoice where they carry it), Voted its flag set true; Answer the
    // path within the poll that answers ("" the poll itself), or else the document the poll is found in.
    JsonNode? Vote(JsonObject vote, JsonNode? sent, string[] wild)
    {
        JsonNode? answer = null;
        foreach (var one in sent as JsonArray ?? new JsonArray(sent?.DeepClone()))
        {
            var option = Fill(Field(vote, "Option"), one, wild);
            var polls = Field(vote, "Poll") is JsonArray many ? many.Select(x => Fill(x, one, wild)!.ToString()) : [Fill(Field(vote, "Poll"), one, wild)!.ToString()];
            foreach (var (poll, document) in polls.SelectMany(Polls).DistinctBy(x => x.Poll, ReferenceEqualityComparer.Instance))
            {
                if (At(poll, Field(vote, "Results")!.ToString()) is not JsonArray results || option == null)
                    continue;
                var chosen = results.OfType<JsonObject>().FirstOrDefault(x => Same(Field(x, "OptionId"), option.ToString()));
                if (chosen == null)
                    results.Add(chosen = new JsonObject { ["OptionId"] = option.DeepClone(), ["Count"] = 0, ["Total"] = 0 });
                chosen[Name(chosen, "Count")] = (Field(chosen, "Count")?.GetValue<int>() ?? 0) + 1;
                var total = results.OfType<JsonObject>().Sum(x => Field(x, "Count")?.GetValue<int>() ?? 0);
                var chooses = results.OfType<JsonObject>().Any(x => Field(x, "IsCurrentUserChoice") != null);
                foreach (var result in results.OfType<JsonObject>())
                {
                    result[Name(result, "Total")] = total;
                    if (chooses)
                        result[Name(result, "IsCurrentUserChoice")] = result == chosen;
                }

                poll[Name(poll, Field(vote, "Voted")!.ToString())] = true;
                // A rating is a vote for its score: "Average" names the poll's field that takes the
                // results' mean (each OptionId weighed by its Count), "Count" the one taking their total.
                if (Field(vote, "Average") is { } average)
                    poll[Name(poll, average.ToString())] = total == 0 ? 0 : results.OfType<JsonObject>().Sum(x => double.Parse(Field(x, "OptionId")!.ToString(), System.Globalization.CultureInfo.InvariantCulture) * (Field(x, "Count")?.GetValue<int>() ?? 0)) / total;
                if (Field(vote, "Count") is { } count)
                    poll[Name(poll, count.ToString())] = total;
                answer ??= Field(vote, "Answer") is { } part ? (part.ToString() == "" ? poll : At(poll, part.ToString())) : document;
            }
        }

        return answer?.DeepClone();
    }

    // The objects a route reaches: the one it resolves to, else, its "*" standing for a segment of any
    // stored route, each one there whose fields its "?field=value" filters match (a program by its survey's id).
    IEnumerable<JsonObject> Reached(string route) => Resolve(route, out var node) ? (node is JsonObject one ? [one] : [])
        : route.Split('?', 2) is var parts ? Polls(parts[0]).Select(x => x.Poll).Where(x => parts.Length < 2 || Matched(x, HttpUtility.ParseQueryString(parts[1]))).ToList() : [];

    // The polls a route names, each with the stored document it is found in; a "*" in the route
    // stands for a segment of any stored route.
    IEnumerable<(JsonObject Poll, JsonNode? Document)> Polls(string route)
    {
        var segments = route.Split('/');
        foreach (var (key, document) in _routes.ToList())
        {
            var length = key.Split('/').Length;
            var rest = segments.Skip(length).ToArray();
            if (length <= segments.Length && Matches(string.Join('/', segments.Take(length)), key) && !rest.Contains("*")
                && Resolve(string.Join('/', rest.Prepend(key)), out var node) && node is JsonObject poll)
                yield return (poll, document);
        }
    }

    // A test's score ($scores): its kept answers (the last for each question) counted against its
    // questions' correct options, set on each summary named. A summary named as an object names its
    // route ("At"), the fields the test must hold ("If") and what each of its fields takes: a count
    // (Correct, Incorrect, Answered, Unanswered, Total, Percent), added ("+") or taken off ("-"),
    // "+A|B" added, or back to 0 where B counts (a run of correct answers), "A/B" the percent of its own fields A of B
    // and "A>=B" whether A is at least B, once the others are set, or a value as it is; "Each" names the questions' field
    // that its At's "*" stands for: each of the test's questions has its summary, counted on its own answer alone.
    void Score(string test, JsonArray summaries)
    {
        if (!Resolve(test, out var node) || node is not JsonObject taken)
            return;
        var questions = Items(Field(taken, "Questions"))?.OfType<JsonObject>().ToList() ?? [];
        var kept = (Items(Field(taken, "Answers")) ?? []).OfType<JsonObject>().GroupBy(x => Field(x, "QuestionReference")?.ToString() ?? "")
            .ToDictionary(x => x.Key, x => Field(x.Last(), "Answer")?.ToString());
        Dictionary<string, int> Counts(List<JsonObject> these)
        {
            var answered = these.Where(x => kept.GetValueOrDefault(Field(x, "QuestionReference")?.ToString() ?? "") is { } answer and not "0").ToList();
            var correct = answered.Count(x => Same(Field(x, "Answer"), kept[Field(x, "QuestionReference")!.ToString()]!));
            return new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
            {
                ["Correct"] = correct, ["Incorrect"] = answered.Count - correct, ["Total"] = these.Count, ["Unanswered"] = these.Count - answered.Count,
                ["Answered"] = answered.Count, ["Percent"] = these.Count > 0 ? 100 * correct / these.Count : 0,
            };
        }

        foreach (var summary in summaries)
        {
            var fields = summary as JsonObject ?? new JsonObject(Counts(questions).Keys.Take(4).Select(x => KeyValuePair.Create(x, (JsonNode?)x)));
            if (Field(fields, "If") is JsonObject must && !must.All(x => Same(Field(taken, x.Key), x.Value?.ToString() ?? "")))
                continue;
            var at = (summary is JsonObject ? Field(fields, "At") : summary)?.ToString() ?? "";
            // "Each": every question's own summary, its At's "*" the question's field, counted on the question alone.
            foreach (var (score, counts) in (Field(fields, "Each") is { } each ? questions.Select(x => (At: at.Replace("*", Field(x, each.ToString())?.ToString()), Counts: Counts([x])))
                : [(At: at, Counts: Counts(questions))]).SelectMany(x => Reached(x.At).Select(y => (y, x.Counts))))
                foreach (var (name, value) in fields.Where(x => x.Key is not ("At" or "If" or "Each")).OrderBy(x => x.Value?.ToString().IndexOfAny(['/', '>']) >= 0))
                    score[Name(score, name)] = value?.GetValueKind() != System.Text.Json.JsonValueKind.String ? value?.DeepClone()
                        : value.ToString().Split(">=") is [var least, var than] ? Number(score, least) >= Number(score, than)
                        : value.ToString().Split('/') is [var of, var by] ? (Number(score, by) > 0 ? (int)(100 * Number(score, of) / Number(score, by)) : 0)
                        : value.ToString()[0] is '+' or '-' && value.ToString()[1..].Split('|') is [var count, .. var resets]
                            ? (resets.Any(x => counts[x] > 0) ? 0 : (int)Number(score, name) + (value.ToString()[0] == '-' ? -1 : 1) * counts[count])
                        : counts[value.ToString()];
        }
    }

    // $whens: each object a route reaches (its "*" a segment of any stored route) whose fields hold every
    // "?field=value" of it (dotted, through a list each item's: a program's tests all passed) sets what
    // its targets, filled from it, name, as a $stores template does (the program completed, in its lists too).
    void Settle()
    {
        foreach (var (route, target, template) in _whens)
            foreach (var item in Reached(route.Split('?')[0]).Where(x => HttpUtility.ParseQueryString(route.Split('?', 2) is [_, var ifs] ? ifs : "") is var must
                && must.AllKeys.All(y => At(x, y!) is JsonArray all ? all.Count > 0 && all.All(z => Same(z, must[y]!)) : Same(At(x, y!), must[y]!))).ToList())
                StoreAt(Fill(JsonValue.Create(target), item, [])!.ToString(), Fill(template, item, []));
    }

    static double Number(JsonObject obj, string name) =>
        double.TryParse(Field(obj, name)?.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var number) ? number : 0;

    // A target "route/**/id" reaches the item whose Id is id at any depth below the route (a
    // guide's step by its complex id); the sent fields are set on it, nothing when none is there.
    void StoreBelow(string route, string id, JsonNode? item)
    {
        if (Resolve(route, out var root) && Below(root).OfType<JsonObject>().FirstOrDefault(x => Same(Field(x, "Id"), id)) is { } known && item is JsonObject fields)
            foreach (var (key, value) in fields)
                known[Name(known, key)] = value?.DeepClone();
    }

    static IEnumerable<JsonNode?> Below(JsonNode? node) => node switch
    {
        JsonObject obj => obj.SelectMany(x => Below(x.Value).Prepend(x.Value)),
        JsonArray list => list.SelectMany(x => Below(x).Prepend(x)),
        _ => [],
    };

    // $marks: a GET of the route (a message's thread read) sets the fields named on the items of
    // each list named that its query's fields match (the message, now read).
    void Mark(JsonObject marks, NameValueCollection query)
    {
        foreach (var (route, fields) in marks)
            if (Resolve(route, out var listed) && Items(listed) is { } items && fields is JsonObject set)
                foreach (var item in items.OfType<JsonObject>().Where(x => Matched(x, query)))
                    foreach (var (key, value) in set)
                        item[Name(item, key)] = value?.DeepClone();
    }

    // $after: the route answers only the items whose time field (named for a query parameter) is
    // later than the time the parameter sends (a thread's part after its last load).
    List<JsonNode?>? After(string route, NameValueCollection query, List<JsonNode?>? items)
    {
        if (items == null || !_after.TryGetValue(route, out var after))
            return items;
        foreach (var (name, field) in after)
            // A time's "+" sent unescaped in a query reads as a space.
            if (query[name] is { } text && DateTimeOffset.TryParse(text.Replace(' ', '+'), out var since))
                items = items.Where(x => x is JsonObject item && Field(item, field!.ToString()) is JsonValue value
                    && DateTimeOffset.TryParse(value.ToJsonString().Trim('"'), out var time) && time > since).ToList();
        return items;
    }

    // $within: each table of the answer (a list of rows, or one of its object's) keeps the rows whose
    // first cell is a date after the time of the first query parameter named and not after the second's
    // (a chart's window: a day's row, at its midnight, falls in one of two windows that meet); a row of labels stays.
    JsonNode? Within(string route, NameValueCollection query, JsonNode? answer)
    {
        if (_within.TryGetValue(route, out var bounds) && DateTime.TryParse(query[bounds[0]!.ToString()], out var from) && DateTime.TryParse(query[bounds[1]!.ToString()], out var to))
            foreach (var table in ((answer as JsonObject)?.Select(x => x.Value) ?? [answer]).OfType<JsonArray>())
                foreach (var row in table.OfType<JsonArray>().Where(x => DateTime.TryParse(x.FirstOrDefault()?.ToString(), out var day) && (day <= from || day > to)).ToList())
                    table.Remove(row);
        return answer;
    }

    // $periods: the table (dated rows under a row of labels) answers a row per period of the kind that a query
    // parameter named names by its value (day, week, month, quarter, year, all: a week from its Monday, all as
    // its first and last days), each cell the sum of its rows', the latest "take" periods after "skip", oldest
    // first; the column whose label another parameter's value names is the one kept. Its settings ("$" keys):
    // "$today" the latest periods end at today's, one holding no rows at 0; "$labels" each kind's label, a format
    // of the period's first day {0}, last day {1} and quarter {2} ("{0:MMM d}-{1:%d}"); "$cells" a text after each
    // sum, a template of it ("{} min"); "$pages" the parameter whose value splits the rows, newest first, into pages
    // of that many (page 0 the newest, each oldest first, no row of labels); "$answer" a template around what it
    // answers ("{}").
    JsonNode? Periods(JsonObject named, NameValueCollection query, JsonNode? node)
    {
        var chosen = named.Select(x => query[x.Key] is { } sent && x.Value is JsonObject names ? Field(names, sent)?.ToString() : null).OfType<string>().ToList();
        var kind = chosen.FirstOrDefault(x => x is "day" or "week" or "month" or "quarter" or "year" or "all");
        var rows = (node as JsonArray ?? []).OfType<JsonArray>().ToList();
        var labels = rows.FirstOrDefault()?.Select(x => x?.ToString() ?? "").ToList() ?? [];
        var columns = Enumerable.Range(1, Math.Max(labels.Count - 1, 0)).Where(x => !chosen.Any(labels.Contains) || chosen.Contains(labels[x])).ToList();
        DateTime First(DateTime day) => kind switch
        {
            "week" => day.AddDays(-(((int)day.DayOfWeek + 6) % 7)),
            "month" => new DateTime(day.Year, day.Month, 1),
            "quarter" => new DateTime(day.Year, (day.Month - 1) / 3 * 3 + 1, 1),
            "year" => new DateTime(day.Year, 1, 1),
            _ => day.Date,
        };
        DateTime Step(DateTime day, int n) => kind switch { "week" => day.AddDays(7 * n), "month" => day.AddMonths(n), "quarter" => day.AddMonths(3 * n), "year" => day.AddYears(n), _ => day.AddDays(n) };
        string Period(DateTime day) => kind switch
        {
            "week" => First(day).ToString("yyyy-MM-dd"),
            "month" => day.ToString("yyyy-MM"),
            "quarter" => $"{day.Year} Q{(day.Month + 2) / 3}",
            "year" => day.ToString("yyyy"),
            "all" => "",
            _ => day.ToString("yyyy-MM-dd"),
        };
        var dated = rows.Skip(1).Select(x => (Day: DateTime.TryParse(x.FirstOrDefault()?.ToString(), out var day) ? day : DateTime.MinValue, Row: x)).ToList();
        var (skip, take) = (int.TryParse(query["skip"], out var s) ? s : 0, int.TryParse(query["take"], out var t) && t > 0 ? t : int.MaxValue);
        // Each period by one of its days, the newest first: those holding rows, or ("$today") each back from today's.
        var periods = (named["$today"] is JsonValue
                ? Enumerable.Range(0, int.MaxValue).Select(x => Step(DateTime.Today, -x)).TakeWhile((x, i) => take < int.MaxValue ? i < skip + take : dated.Any(y => y.Day >= First(x))).DistinctBy(Period)
                : dated.GroupBy(x => Period(x.Day)).OrderByDescending(x => x.Max(y => y.Day)).Select(x => x.First().Day))
            .Skip(skip).Take(take).Select(x => (Day: x, Rows: dated.Where(y => Period(y.Day) == Period(x)).ToList())).ToList();
        string Label(DateTime day, List<(DateTime Day, JsonArray Row)> kept) =>
            named["$labels"]?[kind ?? "day"]?.ToString() is { } format ? string.Format(System.Globalization.CultureInfo.InvariantCulture, format, First(day), Step(First(day), 1).AddDays(-1), (day.Month + 2) / 3)
            : Period(day) is { Length: > 0 } key ? key : $"{kept.Min(y => y.Day):yyyy-MM-dd}/{kept.Max(y => y.Day):yyyy-MM-dd}";
        JsonNode Row((DateTime Day, List<(DateTime Day, JsonArray Row)> Rows) x) => new JsonArray(columns.Select(i => JsonValue.Create(x.Rows.Sum(y => double.TryParse(y.Row.ElementAtOrDefault(i)?.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var n) ? n : 0)))
            .SelectMany(x => named["$cells"] is { } cell ? new[] { (JsonNode?)x, Fill(cell, x, []) } : [x]).Prepend(Label(x.Day, x.Rows)).ToArray());
        var answer = named["$pages"] is { } pages
            ? new JsonArray(periods.Chunk(int.TryParse(query[pages.ToString()], out var size) && size > 0 ? size : int.MaxValue).Select(x => (JsonNode?)new JsonArray(x.Reverse().Select(Row).ToArray())).ToArray())
            : new JsonArray(periods.AsEnumerable().Reverse().Select(Row).Prepend(new JsonArray(columns.Select(i => (JsonNode?)labels[i]).Prepend(labels.FirstOrDefault()).ToArray())).ToArray());
        return named["$answer"] is { } template ? Fill(template, answer, []) : answer;
    }

    // An item that each query parameter naming one of its fields (dotted too) matches, at least one.
    static bool Matched(JsonObject item, NameValueCollection query)
    {
        var fields = query.AllKeys.Where(x => x != null && At(item, x) != null).ToList();
        return fields.Count > 0 && fields.All(x => Matches(At(item, x!), query[x]!));
    }

    static bool Matches(string route, string path)
    {
        var (parts, segments) = (route.Split('/'), path.Split('/'));
        return parts.Length == segments.Length && parts.Zip(segments).All(x => x.First == "*" || string.Equals(x.First, x.Second, StringComparison.OrdinalIgnoreCase));
    }

    // The path's segments that a route's "*" stands for.
    static string[] Wild(string route, string path) =>
        route.Split('/').Zip(path.Split('/')).Where(x => x.First == "*").Select(x => x.Second).ToArray();

    // A template with the sent fields in: "{Field}" alone takes the field's value (a dotted path one
    // within it, "{}" the whole body, "{1}" the path's first "*" segment, "{$now}" the time, "{$id}"
    // and "{$guid}" the Id and Guid of the item the request creates, "{@route}" the items of a list
    // that the filters sent (and the search's text, where $searches names the route asked) keep (an object's route, that object),
    // "{@route:Field}" their field, "{^route}" the first of them, "{#route}" their count, "{Field min}"
    // a number of minutes as a time span), within a text its text.
    JsonNode? Fill(JsonNode? template, JsonNode? sent, string[] wild) => template switch
    {
        // An object whose one key is "{List}" makes each item of that sent list through its value; of a field holding one
        // value, its entry keyed by that value (a posted picture's stage as its page's: {"{OperationType.TimeReference}": {"0": 1, "2": 3}}).
        JsonObject { Count: 1 } each when Regex.Match(each.First().Key, @"^\{([^{}]*)\}$") is { Success: true } list =>
            Sent(sent, list.Groups[1].Value, wild) is JsonValue one && each.First().Value is JsonObject entries ? Fill(Field(entries, one.ToString()), sent, wild)
            : new JsonArray((Sent(sent, list.Groups[1].Value, wild) as JsonArray)?.Select(x => Fill(each.First().Value, x, wild)).ToArray() ?? []),
        JsonObject obj => new JsonObject(obj.Select(x => KeyValuePair.Create(x.Key, Fill(x.Value, sent, wild)))),
        JsonArray array => new JsonArray(array.Select(x => Fill(x, sent, wild)).ToArray()),
        // A route within "{@route}", "{#route}" or "{^route}" may hold the path's "*" segments ("{1}"), filled first.
        JsonValue value when value.TryGetValue<string>(out var nested) && Regex.IsMatch(nested, @"\{[@#^][^{}]*\{\d+\}") =>
            Fill(JsonValue.Create(Regex.Replace(nested, @"(?<=\{[@#^][^{}]*)\{(\d+)\}", x => Sent(sent, x.Groups[1].Value, wild)?.ToString() ?? "")), sent, wild),
        JsonValue value when value.TryGetValue<string>(out var text) && text.Contains('{') =>
            Regex.Match(text, @"^\{([^{}]*)\}$") is { Success: true } whole ? Sent(sent, whole.Groups[1].Value, wild)?.DeepClone()
                : JsonValue.Create(Regex.Replace(text, @"\{([^{}]*)\}", x => Sent(sent, x.Groups[1].Value, wild)?.ToString() ?? "")),
        _ => template?.DeepClone(),
    };

    JsonNode? Sent(JsonNode? sent, string path, string[] wild) => path switch
    {
        "$now" => JsonValue.Create(DateTime.UtcNow),
        "$id" => _made.Id?.DeepClone(),
        "$guid" => JsonValue.Create(_made.Guid),
        "$base" => JsonValue.Create("{$base}"),
        // "{Field+Nd}" the sent date N days later (a plan's end from its new start).
        _ when Regex.Match(path, @"^(.+)\+(\d+)d$") is { Success: true } later
            && DateTime.TryParse(Sent(sent, later.Groups[1].Value, wild)?.ToString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out var date) =>
            JsonValue.Create(date.AddDays(int.Parse(later.Groups[2].Value))),
        // "{Field min}" the sent number of minutes as a time span (a daily goal's target time, "01:15:00").
        _ when path.EndsWith(" min") && double.TryParse(Sent(sent, path[..^4], wild)?.ToString(), System.Globalization.CultureInfo.InvariantCulture, out var minutes) =>
            JsonValue.Create(TimeSpan.FromMinutes(minutes).ToString()),
        // "{^route}" the first of those items (one looked up by a field sent).
        ['^', .. var first] => Sent(sent, "@" + first, wild) is JsonArray { Count: > 0 } kept ? kept[0]!.DeepClone() : null,
        // A route there may carry "?field=value" filters of its own; one naming an object, not a list, that one item (a profile).
        ['@' or '#', .. var list] when list.Split(':') is var named && named[0].Split('?', 2) is var asked && Resolve(asked[0], out var node)
            && Filter(Items(node) ?? (node is JsonObject one ? [one.DeepClone()] : null), asked[0], asked.Length > 1 ? new NameValueCollection(_query) { HttpUtility.ParseQueryString(asked[1]) } : _query, sent, _text) is { } kept =>
            path[0] == '#' ? JsonValue.Create(kept.Count) : new JsonArray(kept.Select(x => (named.Length < 2 ? x : At(x, named[1]))?.DeepClone()).ToArray()),
        // "{A*B}" the product of two numbers (a test's time: its time per question times its questions).
        _ when path.Split('*') is [var a, var b] && double.TryParse(Sent(sent, a, wild)?.ToString(), System.Globalization.CultureInfo.InvariantCulture, out var times)
            && double.TryParse(Sent(sent, b, wild)?.ToString(), System.Globalization.CultureInfo.InvariantCulture, out var by) =>
            JsonValue.Create((long)(times * by)),
        _ when int.TryParse(path, out var index) && index > 0 && index <= wild.Length => JsonValue.Create(wild[index - 1]),
        _ => path.Split('.', StringSplitOptions.RemoveEmptyEntries).Aggregate(sent, (node, name) => node is JsonObject obj ? Field(obj, name) : null),
    };

    // The item an action's path ends under, when the path's parent is one.
    JsonObject? Subject(string path) =>
        path.LastIndexOf('/') is > 0 and var end && Resolve(path[..end], out var subject) ? subject as JsonObject : null;

    // An added item takes the request's new Id where it fits the list (the Id of what it creates, in
    // every list it joins), and its Guid where the list's items carry one.
    JsonNode Add(JsonArray list, JsonNode? sent)
    {
        var item = sent?.DeepClone() ?? new JsonObject();
        var id = NewId(list);
        if (_made.Id is { } made && long.TryParse(made.ToString(), out _) == long.TryParse(id.ToString(), out _) && made.GetValueKind() == id.GetValueKind() && !list.OfType<JsonObject>().Any(x => Same(Field(x, "Id"), made.ToString())))
            id = made.DeepClone();
        if (item is JsonObject added && IsUnset(Field(added, "Id")))
            added[Name(added, "Id")] = id;
        if (item is JsonObject guided && list.OfType<JsonObject>().Any(x => Field(x, "Guid") != null) && IsUnset(Field(guided, "Guid")))
            guided[Name(guided, "Guid")] = _made.Guid;
        list.Add(Parts(item));
        return item.DeepClone();
    }

    // An item's parts sent with an unset Id (a poll's options) get theirs, numbered within their list.
    static JsonNode? Parts(JsonNode? item)
    {
        foreach (var parts in (item as JsonObject)?.Select(x => x.Value).OfType<JsonArray>() ?? [])
            foreach (var part in parts.OfType<JsonObject>().Where(x => x.Any(y => y.Key.Equals("Id", StringComparison.OrdinalIgnoreCase)) && IsUnset(Field(x, "Id"))))
                part[Name(part, "Id")] = NewId(parts.OfType<JsonObject>().Select(x => Field(x, "Id")).Where(x => !IsUnset(x)).ToList());
        return item;
    }

    // The document at the longest route that starts the path, then the rest of the path through it:
    // an object's property, or the item of a list whose Id (or Guid) is the segment; a "*" segment
    // goes through the first property or item the rest resolves in.
    bool Resolve(string path, out JsonNode? node)
    {
        node = null;
        var segments = path.Split('/');
        for (var length = segments.Length; length > 0; length--)
        {
            if (_routes.TryGetValue(string.Join('/', segments.Take(length)), out var document))
                return (node = Walk(document, segments[length..])) != null || length == segments.Length;
        }

        return false;
    }

    // The lists a route reaches, as Resolve finds them, its "*" segments going through every item there (or property).
    IEnumerable<JsonArray> Every(string route)
    {
        var segments = route.Split('/');
        var length = Enumerable.Range(1, segments.Length).LastOrDefault(x => _routes.ContainsKey(string.Join('/', segments.Take(x))));
        return length == 0 ? [] : All(_routes[string.Join('/', segments.Take(length))], segments[length..]).Select(Items).OfType<JsonArray>().ToList();
    }

    static IEnumerable<JsonNode?> All(JsonNode? node, string[] segments) => segments switch
    {
        [] => [node],
        ["*", .. var rest] => (Items(node) ?? (node as JsonObject)?.Select(x => x.Value) ?? []).SelectMany(x => All(x, rest)),
        [var name, .. var rest] => All(Walk(node, [name]), rest),
    };

    static JsonNode? Walk(JsonNode? node, string[] segments)
    {
        if (segments.Length == 0 || node == null)
            return node;
        if (segments[0] == "*")
            return (node is JsonObject all ? all.Select(x => x.Value) : Items(node) ?? []).Select(x => Walk(x, segments[1..])).FirstOrDefault(x => x != null);
        var next = node is JsonObject obj && Field(obj, segments[0]) is { } property ? property
            : Items(node)?.FirstOrDefault(x => x is JsonObject item && Same(Field(item, "Id"), segments[0])) ?? Items(node)?.FirstOrDefault(x => x is JsonObject item && Same(Field(item, "Guid"), segments[0]));
        return Walk(next, segments[1..]);
    }

    // A list's page: its items kept by the filters, sliced by skip/take, with Total set.
    static JsonNode? Page(JsonNode? node, List<JsonNode?>? items, NameValueCollection query)
    {
        if (items == null)
            return node?.DeepClone();
        var total = items.Count;
        IEnumerable<JsonNode?> slice = items.Skip(int.TryParse(query["skip"], out var skip) ? skip : 0);
        if (int.TryParse(query["take"], out var take) && take > 0)
            slice = slice.Take(take);
        var page = new JsonArray(slice.Select(x => x?.DeepClone()).ToArray());
        if (node is not JsonObject paged)
            return page;
        var answer = paged.DeepClone().AsObject();
        answer[Name(answer, "Items")] = page;
        if (Field(answer, "Total") != null)
            answer[Name(answer, "Total")] = total;
        return answer;
    }

    // The items of a list that the filters sent keep: each query parameter (and each field of a
    // query's or count's body, at any depth, that $fields names for the list) filters by the item's
    // field of its name, or of the dotted path $fields gives it, where the list's items carry that
    // field; a sent list keeps the items holding any of its values, an empty one or null keeps all.
    // A search's text keeps the items whose text holds it.
    List<JsonNode?>? Filter(JsonArray? list, string route, NameValueCollection query, JsonNode? sent, string? text)
    {
        if (list == null)
            return null;
        var names = _fields.Where(x => Matches(x.Route, route)).SelectMany(x => x.Fields).GroupBy(x => x.Key, StringComparer.OrdinalIgnoreCase).ToDictionary(x => x.Key, x => x.First().Value, StringComparer.OrdinalIgnoreCase);
        var filters = query.AllKeys.OfType<string>().Where(x => !Paging.Contains(x, StringComparer.OrdinalIgnoreCase))
            .Select(x => (x, query.GetValues(x) is { Length: > 1 } values ? new JsonArray(values.Select(y => (JsonNode?)y).ToArray()) : (JsonNode?)query[x]))
            .Concat(Fields(sent).Where(x => names.ContainsKey(x.Key)));
        IEnumerable<JsonNode?> items = list;
        foreach (var (key, wanted) in filters.Where(x => x.Item2 is JsonValue or JsonArray { Count: > 0 }))
        {
            var field = names.TryGetValue(key, out var renamed) ? renamed : key;
            // Items carry a field where they hold something there (a grid's rows, lists of lists, carry none).
            if (list.Any(x => At(x, field) is not (null or JsonArray { Count: 0 })))
                items = items.Where(x => wanted is JsonArray any ? any.Any(y => Matches(At(x, field), y!.ToString())) : Matches(At(x, field), wanted!.ToString()));
        }

        return (string.IsNullOrEmpty(text) ? items : items.Where(x => Holds(x, text))).ToList();
    }

    // A count's answer: its template with each route named (with "?field=value" filters of its own,
    // in place of those sent for the field) replaced by the count of that list's items that the filters sent (and the search's text) keep;
    // a text with "{...}" in it, or an object whose one key is "{List}", is filled as a $stores template is ("{@route}", "{#route}").
    JsonNode? Counted(JsonNode? template, NameValueCollection query, JsonNode? sent)
    {
        if (template is JsonObject { Count: 1 } each && Regex.IsMatch(each.First().Key, @"^\{[^{}]*\}$"))
            return Fill(template, sent, []);
        if (template is JsonObject obj)
            return new JsonObject(obj.Select(x => KeyValuePair.Create(x.Key, Counted(x.Value, query, sent))));
        if (template is not JsonValue value || !value.TryGetValue<string>(out var route))
            return template?.DeepClone();
        if (route.Contains('{'))
            return Fill(template, sent, []);
        var parts = route.Split('?', 2);
        var filters = new NameValueCollection(query);
        // A route's own filter takes the place of the one sent for that field (each type's count among all).
        if (parts.Length > 1 && HttpUtility.ParseQueryString(parts[1]) is var own)
            foreach (var field in own.AllKeys.OfType<string>())
                filters[field] = own[field];
        return JsonValue.Create(Resolve(parts[0], out var node) ? Filter(Items(node), parts[0], filters, sent, _text)?.Count ?? 0 : 0);
    }

    // $tallies: a route answered by the tally of a list's items ("List", with "?field=value" filters of its own, "{1}" its
    // path's "*" segments), as its own GET answers them ($joins), by the value at a dotted path ("By"): a table, under the row
    // of "Labels", a row of each value and the count of the items holding it, in the values' order; or, where "Count" names a
    // field, an object whose field holds the number of those values (a poll option's voters' countries and their map).
    JsonNode Tally(JsonObject tally, string[] wild)
    {
        var list = Fill(Field(tally, "List"), null, wild)!.ToString().Split('?', 2);
        var kept = Resolve(list[0], out var node) ? Filter(Items(node), list[0], HttpUtility.ParseQueryString(list.Length > 1 ? list[1] : ""), null, null) : null;
        var values = Joined(list[0], new JsonArray(kept?.Select(x => x?.DeepClone()).ToArray() ?? []))!.AsArray().Select(x => At(x, Field(tally, "By")!.ToString())).OfType<JsonValue>()
            .GroupBy(x => x.ToString(), StringComparer.OrdinalIgnoreCase).OrderBy(x => x.Key, StringComparer.OrdinalIgnoreCase).ToList();
        if (Field(tally, "Count") is { } count)
            return new JsonObject { [count.ToString()] = values.Count };
        var table = new JsonArray(values.Select(x => (JsonNode?)new JsonArray(JsonValue.Create(x.Key), JsonValue.Create(x.Count()))).ToArray());
        if (Field(tally, "Labels") is { } labels)
            table.Insert(0, labels.DeepClone());
        return table;
    }

    // A comment thread's range: the items of its kept list ("List") whose fields, by dotted paths,
    // hold the values "Match" fills from the path's "*" segments and the query (the target a
    // comment was sent for), or from the item "Of" names (a case by its Id or Guid), a list of values
    // any of them (its Id and Guid: one thread whichever the path names); a subthread ("root" names its comment) keeps that comment and its
    // replies (by "ParentId"); the newest first where asked; a later page ("below" names the last item shown) the items after
    // it, so the page below the last one holds none; at most "take". Answered as the range, its
    // items under the name "Items" gives, with the thread's Total.
    JsonNode Thread(JsonObject thread, NameValueCollection query, string[] wild)
    {
        var asked = new JsonObject(query.AllKeys.OfType<string>().Select(x => KeyValuePair.Create(x, (JsonNode?)query[x])));
        var of = Field(thread, "Of") is { } owner && Resolve(Fill(owner, asked, wild)!.ToString(), out var item) ? item : asked;
        var match = Fill(Field(thread, "Match"), of, wild) as JsonObject ?? new JsonObject();
        var items = (Resolve(Field(thread, "List")!.ToString(), out var list) ? Items(list) : null)?
            .Where(x => match.All(m => (m.Value as JsonArray ?? [m.Value?.DeepClone()]).Any(y => Matches(At(x, m.Key), y?.ToString() ?? "")))).ToList() ?? [];
        if (query["root"] is { Length: > 0 } root)
            items = items.Where(x => Lineage(items, x).Any(y => Same(Field(y, "Id"), root))).ToList();
        // Asked for the newest first ("Newest" names the query that asks it): the latest comments
        // first, each with its replies after it, in the order they were kept.
        if (Field(thread, "Newest") is JsonObject newest && newest.All(x => string.Equals(query[x.Key], x.Value?.ToString(), StringComparison.OrdinalIgnoreCase)))
            items = items.Select((x, i) => (Item: x, At: i)).OrderByDescending(x => items.IndexOf(Lineage(items, x.Item).Last())).ThenBy(x => x.At).Select(x => x.Item).ToList();
        var total = items.Count;
        if (query["below"] is { Length: > 0 } below)
            items = items.SkipWhile(x => !(x is JsonObject one && Same(Field(one, "Id"), below))).Skip(1).ToList();
        if (int.TryParse(query["take"], out var take) && take > 0)
            items = items.Take(take).ToList();
        return new JsonObject
        {
            ["Total"] = total,
            [Field(thread, "Items")?.ToString() ?? "Items"] = new JsonArray(items.Select(x => x?.DeepClone()).ToArray()),
        };
    }

    // A thread's item and the items it replies to, up to the thread's top.
    static IEnumerable<JsonObject> Lineage(List<JsonNode?> items, JsonNode? item)
    {
        for (var seen = 0; item is JsonObject one && seen <= items.Count; seen++)
        {
            yield return one;
            item = Field(one, "ParentId") is JsonValue parent ? items.FirstOrDefault(x => x is JsonObject y && Same(Field(y, "Id"), parent.ToString())) : null;
        }
    }

    // A search's text: the query parameter $searches names, or the sent field of that name.
    static string? Text(string name, NameValueCollection query, JsonNode? sent) =>
        query[name] ?? Fields(sent).FirstOrDefault(x => string.Equals(x.Key, name, StringComparison.OrdinalIgnoreCase)).Value?.ToString();

    // A body's fields at any depth (a lookup's Filters within it).
    static IEnumerable<(string Key, JsonNode? Value)> Fields(JsonNode? sent) =>
        sent is JsonObject obj ? obj.SelectMany(x => x.Value is JsonObject ? Fields(x.Value) : [(x.Key, x.Value)]) : [];

    // The value at a dotted path in an item; through a list, the values of its items.
    static JsonNode? At(JsonNode? node, string path) =>
        path.Split('.').Aggregate(node, (x, name) => x switch
        {
            JsonObject obj => Field(obj, name),
            // Through a list of lists too (a guide's skills' steps).
            JsonArray list => new JsonArray(list.SelectMany(y => y is JsonArray inner ? inner.ToArray() : [y]).Select(y => y is JsonObject item ? Field(item, name)?.DeepClone() : null).Where(y => y != null).ToArray()),
            _ => null,
        });

    // Whether any text within a node (a string field, nested too) holds the text, in any case.
    static bool Holds(JsonNode? node, string text) => node switch
    {
        JsonObject obj => obj.Any(x => Holds(x.Value, text)),
        JsonArray list => list.Any(x => Holds(x, text)),
        JsonValue value => value.TryGetValue<string>(out var held) && held.Contains(text, StringComparison.OrdinalIgnoreCase),
        _ => false,
    };

    // A list is a JSON array, or an object holding its items in "Items".
    static JsonArray? Items(JsonNode? node) => node as JsonArray ?? (node is JsonObject obj ? Field(obj, "Items") as JsonArray : null);

    static JsonNode? Field(JsonObject obj, string name) => obj.FirstOrDefault(x => string.Equals(x.Key, name, StringComparison.OrdinalIgnoreCase)).Value;

    static string Name(JsonObject obj, string name) => obj.Select(x => x.Key).FirstOrDefault(x => string.Equals(x, name, StringComparison.OrdinalIgnoreCase)) ?? name;

    static bool Same(JsonNode? value, string text) => value is JsonValue && string.Equals(value.ToString(), text, StringComparison.OrdinalIgnoreCase);

    static bool Matches(JsonNode? value, string text) => value is JsonArray array ? array.Any(x => Same(x, text)) : Same(value, text);

    static bool IsUnset(JsonNode? id) => id == null || id.ToString() is "" or "0" or "00000000-0000-0000-0000-000000000000";

    // Numeric Ids (numbers or numeric strings) go on from the largest in the list, in its form;
    // other lists get a new GUID.
    static JsonNode NewId(JsonArray list) => NewId(list.OfType<JsonObject>().Select(x => Field(x, "Id")).ToList());

    static JsonNode NewId(List<JsonNode?> ids)
    {
        if (!ids.All(x => x is JsonValue && long.TryParse(x.ToString(), out _)))
            return JsonValue.Create(Guid.NewGuid().ToString());
        var next = ids.Select(x => long.Parse(x!.ToString())).DefaultIfEmpty(0).Max() + 1;
        return ids.FirstOrDefault() is JsonValue first && first.TryGetValue<string>(out _) ? JsonValue.Create(next.ToString()) : JsonValue.Create(next);
    }

    // A replaced item keeps its Id when the sent one carries none.
    static JsonNode? Keep(JsonNode? old, JsonNode? sent)
    {
        var copy = sent?.DeepClone();
        if (old is JsonObject before && copy is JsonObject after && Field(before, "Id") is { } id && IsUnset(Field(after, "Id")))
            after[Name(after, "Id")] = id.DeepClone();
        return copy;
    }

    static void Replace(JsonNode parent, JsonNode old, JsonNode? value)
    {
        if (parent is JsonArray array)
            array[array.IndexOf(old)] = value;
        else
            parent[old.GetPropertyName()] = value;
    }
}
