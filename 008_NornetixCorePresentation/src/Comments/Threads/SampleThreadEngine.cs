/*
 * Serves a comment thread from an embedded JSON sample held in memory, with added delays, behind
 * ICommentThreadEngine. BuildSet turns the comment contracts into nodes with parsed ids, nesting
 * level and descendant count. GetRange orders the nodes depth first by a path of hex id segments
 * and filters them by subtree, depth, position and count. Posting waits three seconds, appends a
 * comment with the next free id and rebuilds the whole set, and GetRange and Post touch the nodes
 * only under one shared lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.DataContracts.Comments;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using Newtonsoft.Json;



namespace Nornetix.Core.Presentation.Comments.Threads;



public class SampleThreadEngine : ICommentThreadEngine
{
  /// <summary>
  /// Static, so every engine instance publishes to and exposes the same stream of postings.
  /// </summary>
  private static readonly Subject<CommentPosting> postings = new();

  public IObservable<CommentPosting> Postings { get => postings; }



  private readonly List<CommentNode> comments = new();
  private readonly Dictionary<int, CommentNode> id2comment = new();

  private int callsCount;
  private readonly object sync = new();



  public SampleThreadEngine()
  {
    BuildSet(GetSampleSet().Comments);
  }



  private void BuildSet(IList<CommentContract> data)
  {
    this.comments.Clear();
    this.id2comment.Clear();

    this.comments.AddRange(data.Select(c => new CommentNode()
    {
      Id = int.Parse(c.Id),
      ParentId = c.ParentId != null ? int.Parse(c.ParentId) : 0,
      Comment = c
    }));

    for (var i = 0; i < comments.Count; i++)
    {
      var comment = comments[i];
      id2comment[comment.Id] = comment;
    }

    var parent2children = comments.GroupBy(c => c.ParentId).ToDictionary(g => g.Key, g => g.ToList());
    var descendantCounts = new Dictionary<int, int>();
    var levels = new Dictionary<int, int>();

    // Memoized recursion that counts each child once plus its own descendants. Example: A has
    // children B and C, and B has child D; D and C give 0, B gives 1, and A gives 1+1+1 = 3.
    int GetDescendantCount(CommentNode comment)
    {
      if (!descendantCounts.TryGetValue(comment.Id, out var n))
      {
        parent2children.TryGetValue(comment.Id, out var c);
        foreach (var d in c.SelfOrEmpty())
        {
          n++;
          n += GetDescendantCount(d);
        }
        descendantCounts[comment.Id] = n;
      }

      return n;
    }

    // Top-level comments are level 1 and each reply is one deeper; a parent id missing from the
    // set throws here.
    int GetLevel(CommentNode comment)
    {
      if (!levels.TryGetValue(comment.Id, out var l))
      {
        if (comment.ParentId == 0)
        {
          l = 1;
        }
        else
        {
          var parent = id2comment[comment.ParentId];
          l = GetLevel(parent) + 1;
        }

        levels[comment.Id] = l;
      }

      return l;
    }

    foreach (var c in comments)
    {
      c.DescendantCount = c.Comment.DescendantCount = GetDescendantCount(c);
      c.Level = GetLevel(c);
    }
  }

  public IObservable<CommentRange> GetRange(string root, string below, bool collapse, int take, int depth, SortMode sort)
  {
    // Text that does not parse gives 0, which means no root or no anchor.
    int.TryParse(root, out var rootId); ;
    int.TryParse(below, out var belowId);

    var result = Task.Run(() =>
    {
      lock (sync)
      {
        var context = new RangeContext(comments, sort);
        // Sorting by path puts each comment directly before its subtree. RangeContext.All uses the
        // same order, so the index from IndexOf lines up with this list.
        var all = comments.OrderBy(c => context.GetPath(c)).ToList();

        var belowIndex = belowId > 0 ? context.IndexOf(belowId) : -1; // returns -1 for root
        // The range starts right after the anchor comment, or at the beginning when there is none.
        var r = all.Skip(belowIndex + 1);

        if (rootId != 0)
        {
          var comment = id2comment[rootId];
          var path = context.GetPath(comment);
          // Fixed-width segments make this prefix match only the root and its own subtree.
          r = r.Where(c => context.GetPath(c).StartsWith(path) && c.Level >= comment.Level);
        }

        if (depth >= 0)
        {
          // Depth counts levels below the root. Without a root it counts from 0, so depth 1 keeps
          // only top-level comments; a negative depth means no limit.
          var rootLevel = rootId > 0 ? id2comment[rootId].Level : 0;
          r = r.Where(n => n.Level <= rootLevel + depth);
        }

        // With collapse, the anchor's own replies are skipped, so the range continues with the
        // next comment at the anchor's level or above.
        if (belowId > 0 && collapse)
        {
          var comment = id2comment[belowId];
          var path = context.GetPath(comment);
          r = r.Where(c => !context.GetPath(c).StartsWith(path) || c.Level <= comment.Level);
        }

        if (take != -1)
        {
          r = r.Take(take);
        }

        // Total counts every comment in the set, not just those in the returned range.
        return new CommentRange()
        {
          Comments = r.Select(r => r.Comment).ToArray(),
          Total = all.Count
        };
      }
    }).ToObservable();

    Interlocked.Increment(ref callsCount);

    // Requests with an anchor are delayed three seconds and others one second. PublishLast and
    // Connect start the work at once and replay the single result to every subscriber, even late
    // ones.
    var result1 = result
      .Do(_ => Console.WriteLine("Get page started"))
      .Delay(TimeSpan.FromSeconds(belowId > 0 ? 3 : 1))
      .Do( _ => Console.WriteLine($"Request done: after '{below}' take '{take}' node with collapse: {collapse}"))
      .PublishLast();

    result1.Connect();

    return result1;
  }

  private static CommentSet GetSampleSet()
  {
    var a = Assembly.GetExecutingAssembly();

    using var stream = a.GetManifestResourceStream("Nornetix.Core.Presentation.Resources.SampleCommentThread.json");
    using var reader = new StreamReader(stream);
    var text = reader.ReadToEnd();

    var result = JsonConvert.DeserializeObject<CommentSet>(text);
    return result;
  }

  private IObservable<CommentContract> Post(PostingData p)
  {
    var task = Task.Run(async () =>
    {
      await Task.Delay(3000);

      int.TryParse(p.ReplyTo, out var parentId);

      lock (sync)
      {
        var allComments = comments.Select(n => n.Comment).ToList();

        // New ids are one above the current maximum, so they sort after existing siblings in
        // default order and before them in Recent order.
        var id = allComments.Select(c => int.Parse(c.Id)).Max() + 1;

        var r = new CommentContract()
        {
          Id = id.ToString(),
          Type = Nornetix.Core.Data.Common.ItemType.Comment,
          ParentId = parentId > 0 ? parentId.ToString() : null,
          Author = BusinessLogic.App.Session.GetCurrentUser(true).Brief(),
          Date = DateTime.UtcNow,
          Target = null,
          Text = p.Text,
          Public = true,
          CommentAttachments = new(),
          CommentVideos = new(),
          CommentEvidences = new(),
          SocialMediaLinks = new(),
          DescendantCount = 0,
          Rating = new()
          {
            Value = new()
          }
        };

        allComments.Add(r);

        // Rebuilding recomputes levels and descendant counts for all nodes, including those of the
        // new comment's ancestors.
        BuildSet(allComments);

        return r;
      }
    });

    return task.ToObservable();
  }

  public void Send(Guid sender, PostingData p)
  {
    var posting = new CommentPosting(Post)
    {
      Data = p
    };

    // Send is called on the posting before it is pushed to Postings subscribers.
    posting.Send(sender);

    postings.OnNext(posting);
  }

  private class CommentSet
  {
    public CommentContract[] Comments { get; set; }
  }

  private class CommentNode
  {
    public int Id { get; set; } // int in source, string in unit
    public int ParentId { get; set; }

    public int Level { get; set; }
    public int DescendantCount { get; set; }

    public CommentContract Comment { get; set; }
  }

  /// <summary>
  /// Built for each GetRange call. It caches one path per comment for the given sort mode and maps
  /// ids to their positions in path order.
  /// </summary>
  private class RangeContext
  {
    private readonly SortMode sort;
    private readonly Dictionary<int, CommentNode> id2comment;
    private readonly Dictionary<int, int> id2index = new();
    private readonly Dictionary<int, string> paths = new();

    public RangeContext(IEnumerable<CommentNode> comments, SortMode sort)
    {
      this.sort = sort;
      this.id2comment = comments.ToDictionary(c => c.Id, c => c);
      this.All = comments.OrderBy(c => GetPath(c)).ToList();

      for (var i = 0; i < All.Count; i++)
      {
        var comment = All[i];
        id2index[comment.Id] = i;
      }
    }

    public IReadOnlyList<CommentNode> All { get; }

    public int IndexOf(int id) => id2index[id];

    public string GetPath(CommentNode comment)
    {
      string GetSegmentFor(CommentNode c, SortMode sort)
      {
        if (sort == SortMode.Recent)
        {
          // Recent inverts the id so that newer comments come first among siblings; id 26 gives
          // 7FFFFFE5 instead of 0000001A. In default order, reply 5 under comment 2 gets the path
          // /00000002/00000005.
          return $"{int.MaxValue - c.Id:X8}";
        }

        return $"{c.Id:X8}";
      }

      if (!paths.TryGetValue(comment.Id, out var r))
      {
        if (comment.ParentId == 0)
        {
          r = "/" + GetSegmentFor(comment, sort);
        }
        else
        {
          var parent = id2comment[comment.ParentId];
          r = GetPath(parent) + "/" + GetSegmentFor(comment, sort);
        }

        paths[comment.Id] = r;
      }

      return r;
    }
  }
}
