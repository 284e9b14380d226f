/*
 * Keeps a nested comment thread as a tree of nodes and mirrors its flattened, visible order into
 * the Items collection a view binds to. Most tree changes run on the serial TreeUpdatesScheduler:
 * pages from the engine flow through LoadNextPage and AppendData, postings from the engine become
 * preview nodes that are moved or replaced as their send attempts progress, and toggles change
 * what is visible. Each change yields a TreeOperationResult of flat indices, which Apply turns
 * into batched list edits run on the UI scheduler, so the list follows the tree in the same order.
 * The id-to-node map, per-node disposable scopes and per-loader load tokens are shared by all
 * these paths.
 */
using System.Collections.ObjectModel;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Content;
using Nornetix.Core.DataContracts.Comments;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Content;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data;
using Microsoft.Toolkit.Mvvm.ComponentModel;
using Microsoft.Toolkit.Mvvm.Input;

namespace Nornetix.Core.Presentation.Comments.Threads;

public partial class CommentThread : IDisposable
{
    /// <summary>
    /// Number of comments requested from the engine per page.
    /// </summary>
    private const int PageSize = 20;
    /// <summary>
    /// Deepest level that still takes child comments inline; AppendData inserts a comment only
    /// under a parent whose Level is at most this, so with 2 comments reach level 3, and a level-3
    /// comment with replies gets a subthread node instead of children.
    /// </summary>
    private const int Depth = 2;
    /// <summary>
    /// NodeType values that tell loaders, loaded comments and locally posted previews apart; only
    /// CommentNode children count in paging and in LastVisibleDescendant.
    /// </summary>
    private const int LoaderNode = -1;
    private const int CommentNode = 1;
    private const int CommentPreviewNode = 2;
    private readonly ICommentThreadEngine engine;
    private readonly ISchedulers schedulers;
    private readonly IMessageItemFactory messageFactory;
    private readonly INavigationService navigation;
    private readonly IContentRates rater;
    private readonly IToasts toasts;
    private readonly ILoggedInUser user;
    private readonly CompositeDisposable scope;

    private readonly IScheduler updates;
    private readonly PostingsObserver postingsObserver;
    /// <summary>
    /// Flat list of the visible items, edited only through batches scheduled on the UI scheduler so
    /// it stays in step with the tree's plain indices.
    /// </summary>
    private readonly ObservableCollectionEx<Item>   items = new();
    private readonly CommentCount                   commentTotal = new();
    /// <summary>
    /// Root of the tree; it starts as a branch with an unknown reply count (-1), so
    /// MayHaveMoreToLoad keeps asking for pages until a page comes back empty or the count is
    /// known.
    /// </summary>
    private readonly Tree tree = new()
    {
        Data = new Payload
        {
            Branch = true,
            DescendantCount = -1
        }
    };
    /// <summary>
    /// Placeholder shown when the first load returns nothing; TryApply takes it out again before a
    /// new posting is inserted.
    /// </summary>
    private readonly Node noCommentsNode   = new ()
    {
        Data = new Payload
        {
            Item = new NoCommentsItem()
        }
    };
    /// <summary>
    /// Comment id to node for every comment node created from a record; used to find reply parents
    /// and to replace nodes a later page returns again.
    /// </summary>
    private readonly Dictionary<string, Node> map = new();
    /// <summary>
    /// Holds each live node's scope; Refresh and TearDown dispose node subscriptions through it.
    /// </summary>
    private CompositeDisposable nodesScope = new();
    /// <summary>
    /// Identifies sends started by this thread, so a posting's attempt can be told apart from one
    /// started elsewhere.
    /// </summary>
    private readonly Guid threadId = Guid.NewGuid();
    private readonly Subject<ReplyRequest> replyRequests = new();
    /// <summary>
    /// True from the start of Refresh until Apply has run its first batch on the UI scheduler; a
    /// second Refresh is ignored meanwhile.
    /// </summary>
    private readonly BehaviorSubject<bool> refreshing = new (false);
    private readonly CompositeDisposable threadScope = new ();


    public SortMode SortMode { get; init; } = SortMode.Recent;
    public CommentsConfiguration DisplayConfig { get; } = new ()
    {
        ShowReply = true
    };

    public CommentThread(
        ICommentThreadEngine engine,
        ISchedulers                schedulers,
        IMessageItemFactory                itemsFactory,
        INavigationService                navigation,
        IContentRates rater,
        IToasts                            toasts,
        ILoggedInUser                      user,
        CompositeDisposable                scope
    )
    {
        this.engine = engine;
        this.schedulers   = schedulers;
        this.messageFactory   = itemsFactory;
        this.navigation       = navigation;
        this.rater            = rater;
        this.toasts           = toasts;
        this.user             = user;
        this.scope            = scope;
        // Postings are observed on the serial updates scheduler so their tree changes never
        // interleave with page loads or toggles.
        this.updates = CreateUpdatesScheduler();
        this.postingsObserver = new PostingsObserver(this).InScopeOf(threadScope);
        this.postingsObserver.Observe(engine.Postings.ObserveOn(updates));

        this.threadScope.Add(nodesScope);

        // The first loader is marked auto; Warmup or the view then starts the first page through
        // it.
        var loader = CreateLoaderNode(tree, true);
        this.tree.Children.AddNode(loader);

        // Seeds the list with the single loader item so indices from later operations line up with
        // the list.
        this.items.Set(this.tree.Descendants().Select(n => n.GetData<Payload>().Item));
    }

    public string[]            Path            { get; init; }
    public string?             Root            => Path?.LastOrDefault();
    public bool                Readonly        { get; init; }
    public Action<OpenThreadParams>? OpenThread { get; init; } 
    public ObservableCollection<Item> Items => items;
    public CommentCount                Total => commentTotal;
    public UpdateFlags                 ItemsUpdateFlags { get; private set; }
    public IObservable<ReplyRequest>   ReplyRequests => replyRequests;
    public IObservable<CommentPosting> Postings      => engine.Postings;
    public IObservable<bool>           Refreshing    => refreshing;

    public void Warmup()
    {
        // Runs only while the tree still holds just its initial loader, so calling Warmup after
        // content is loaded does nothing.
        updates.Schedule(() =>
        {
            if (tree.Children.Count == 1 && tree.Children[0].NodeType == LoaderNode)
            {
                NextPage(tree.Children[0]);
            }
        });
    }

    public void Refresh()
    {
        if (refreshing.Value)
        {
            return;
        }
        
        // Marks the refresh before the tree is cleared; the list itself is reset later by Apply,
        // when the first page arrives.
        refreshing.OnNext(true);
        
        this.map.Clear();
        // Swaps in a fresh nodesScope so every per-node subscription of the old tree is disposed,
        // while threadScope goes on tracking the new one.
        this.threadScope.Remove(nodesScope);
        this.nodesScope.Dispose();
        this.nodesScope = new();
        this.threadScope.Add(nodesScope);
        tree.Children.Clear();
        var loader = CreateLoaderNode(tree, true);
        tree.Children.AddNode(loader);

        updates.Schedule(() =>
        {
            // Calls LoadNextPage directly rather than NextPage, since the new loader has no load
            // running.
            this.LoadNextPage(tree.Children[0]);
        });
    }

    public void Post(PostingData p)
    {
        // A read-only thread drops posts without scheduling anything.
        if (Readonly)
        {
            return;
        }

        updates.Schedule(() =>
        {
            // A posting without its own path gets the thread's path, filled in on the updates
            // scheduler right before the engine sends it.
            p.Path ??= Path;

            engine.Send(threadId, p);
        });
    }

    private void OnNewPosting(CommentPosting posting)
    {
        // Once the posting's attempt sequence completes, the total goes up by one; an error from
        // that sequence is ignored and the total is left as is.
        posting.Attemps.LastOrDefaultAsync().Select(a => a?.Operation)?.ObserveOn(updates).Subscribe(
                data =>
                {
                    UpdateTotal(1);
                }, 
                e =>
                {
                    // ok could just continue like nothing
                }
            );

        PostingData p = posting.Data;
        // Parent resolution decides where the posting shows: as a preview node under a loaded
        // parent shallow enough for inline children, as a count bump on a deeper parent, or on the
        // nearest loaded ancestor when the parent is not loaded.
        Node? parent = FindParent(p);
        if (parent != null)
        {
            // Same test as in AppendData: the parent's Level must be at most Depth for the posting
            // to appear inline.
            if (parent.Level + 1 - 1 <= Depth)
            {
                // new top-level/displayable node
                var node = this.CreateCommentPreviewNode(posting, parent.Level + 1);
            
                // Every attempt, retries included, reinserts the same preview node, so a retry
                // moves it rather than adding a duplicate.
                posting.Attemps
                    .ObserveOn(updates)
                    .Subscribe(attempt =>
                    {
                        TryApply(attempt, node);
                    });
                return;
            }
        
            posting.Attemps
                .ObserveOn(updates)
                .Subscribe(attempt =>
                {
                    // The parent already sits at the deepest inline level, so the posting only
                    // adds to its reply counts and may add a subthread link.
                    TryApplyPreview(attempt, parent);
                });
            return;
        }
        
        // the parent is not loaded -> find a loaded ancestor to insert into its subthread
        var ancestor = p.Path.Reverse().Select(a => map.GetValueOrDefault(a)).FirstOrDefault(n => n != null);
        
        if (ancestor != null)
        {
            posting.Attemps
                .ObserveOn(updates)
                .Subscribe(attempt =>
                {
                    TryApplyPreview(attempt, ancestor);
                });
        }
        return;

        Node? FindParent(PostingData data)
        {
            Node? found = null;
            // An empty ReplyTo means a top-level comment, whose parent is the tree root; otherwise
            // the result is null when the parent is not loaded.
            if (!string.IsNullOrEmpty(data.ReplyTo))
            {
                map.TryGetValue(data.ReplyTo, out found);
            }
            else
            {
                found = tree;
            }
            return found;
        }

        void TryApply(CommentPosting.Attempt attempt, Node node)
        {
            // Parents whose HasReplies flag must be recomputed after the move.
            var invalidate = new HashSet<Node>();
            int from = -1;
            int to = -1;
            Node? previous = node.Parent;
            // A node that already has a parent is being placed again after a retry; its old flat
            // index is kept so the list can move the item instead of removing and inserting it.
            if (previous != null)
            {
                from = tree.GetPlainIndex(node);
                previous.Children.RemoveNode(node);
                invalidate.Add(previous);
            }

            if (noCommentsNode.Parent != null)
            {
                Apply(tree.Remove(noCommentsNode));
            }

            // The parent is looked up again on every attempt because a page load may have replaced
            // the node in the meantime.
            Node? target = FindParent(p);
            if (target != null)
            {
                // Recent sort puts the preview first; otherwise it goes after the last comment or
                // preview, ahead of any loader or subthread node.
                int index = ComputeIndex(target, SortMode);
                target.Children.InsertNode(index, node);
                invalidate.Add(target);
                to = tree.GetPlainIndex(node);
                if (from >= 0 && to >= 0)
                {
                    // Animation is requested only when this thread started the attempt, matched by
                    // threadId.
                    ApplyMove(from, to, attempt.Trigger == threadId ? UpdateFlags.Animate : UpdateFlags.None);
                }
                else
                {
                    // If either index is missing, negative values are filtered out so only the
                    // known removal or insertion reaches the list.
                    Apply(new TreeOperationResult
                    {
                        Removed  = new[] { from }.Where(i => i >= 0).ToArray(),
                        Inserted = new[] { to }.Where(i => i >= 0).ToArray()
                    });
                }
                ObserveSending(attempt, node);
            }

            // HasReplies lives on the view items, so it is recomputed on the UI scheduler.
            schedulers.UI.Schedule(() =>
            {
                RefreshHasReplies(invalidate);
            });
        }

        void ObserveSending(CommentPosting.Attempt attempt, Node node)
        {
            attempt.Operation
                .ObserveOn(updates)
                .Subscribe(
                    record =>
                    {
                        // Counts go up on the success path only, starting from the preview's
                        // current parent.
                        IncrementDescendants(node.Parent);
                        // If a page already brought in the saved comment, the preview is dropped
                        // to avoid showing it twice; otherwise it is swapped in place for a real
                        // comment node at the same level.
                        if (map.ContainsKey(record.Id))
                        {
                            Apply(tree.Remove(node));
                        }
                        else
                        {
                            // The replacement keeps the CommentPreviewNode type, so
                            // LastVisibleDescendant and paging still ignore it.
                            var comment = CreateCommentNode(record, CommentPreviewNode, node.Level);
                            Apply(tree.Replace(node, comment), UpdateFlags.ScrollToNew);
                        }
                        TearDown(node);
                    },
                    e =>
                    {
                        // A failed send takes the preview out of the tree and releases its
                        // subscriptions.
                        Apply(tree.Remove(node));
                        TearDown(node);
                    }
                );
        }

        void TryApplyPreview(CommentPosting.Attempt attempt, Node target)
        {
            attempt.Operation
                .ObserveOn(updates)
                .Subscribe(
                    record =>
                    {
                        // On success the parent and its ancestors count one more reply; an error
                        // leaves the counts unchanged.
                        IncrementDescendants(target);
                        // A parent with no children yet gets a subthread link so the new reply can
                        // be reached; a parent that already has children is left as is.
                        if (target.Children.Count == 0)
                        {
                            var subthread = CreateSubthreadNode(target);
                            target.Children.AddNode(subthread);
                            int index = tree.GetPlainIndex(subthread);
                            Apply(new TreeOperationResult
                            {
                                Inserted = index >= 0 ? new[] { index } : Array.Empty<int>()
                            });
                            schedulers.UI.Schedule(() => RefreshHasReplies(target));
                        }
                    },
                    e =>
                    {
                    }
                );
        }

        // Adds one to every ancestor from the given node up to the root, skipping counts of -1
        // (unknown), then copies the counts onto the comment items on the UI scheduler.
        void IncrementDescendants(Node? node)
        {
            var ancestors = new List<Node>();
            for (Node? current = node; current != null; current = current.Parent)
            {
                ancestors.Add(current);
                var data = current.GetData<Payload>();
                if (data.DescendantCount >= 0)
                {
                    data.DescendantCount += 1;
                }
            }

            schedulers.UI.Schedule(() =>
            {
                ancestors.ForEach(a =>
                {
                    var data = a.GetData<Payload>();
                    if (data.Item is CommentItem item)
                    {
                        item.DescendantCount = data.DescendantCount;
                    }
                });
            });
        }
    }

    /// <summary>
    /// Handles a failed page load for the loader node that started it.
    /// </summary>
    private void OnError(int token, Node node, Exception exception)
    {
        Console.WriteLine(exception);
        // Only the latest load of a loader may change its state; an error from a load that was
        // replaced is ignored.
        if (node.GetData<Payload>().LoadToken != token)
        {
            return;
        }
        
        // Clearing Loading lets NextPage start a new load from the same loader after the failure.
        node.GetData<Payload>().Loading = null;
        var loader = node.GetData<Payload>().Item as LoaderItem;
        schedulers.UI.Schedule(() =>
        {
            loader?.SetState(AsyncOperationState.Failed);
        });
    }

    /// <summary>
    /// Entry point of a loader's load action; it does nothing while a load from the same loader is
    /// still running.
    /// </summary>
    private void NextPage(Node trigger)
    {
        updates.Schedule(() =>
        {
            if (trigger.GetData<Payload>().Loading == null)
            {
                LoadNextPage(trigger);
            }
        });
    }

    private void LoadNextPage(Node trigger)
    {
        // A loader's parent is the branch being paged; a detached loader does nothing.
        Node? branch = trigger.Parent;
        if (branch == null)
        {
            return;
        }
        
        // The last visible comment of the branch is the anchor; the page asked for follows it.
        Node? below = LastVisibleDescendant(branch);
        // A collapsed leaf anchor that may still have hidden replies becomes a branch with its own
        // loader, so those replies are paged separately from the outer list.
        if (below?.Expanded == false && below.GetData<Payload>().Branch == false && MayHaveMoreToLoad(below))
        {
            below.GetData<Payload>().Branch = true;
            below.Children.AddNode(CreateLoaderNode(below));
            schedulers.UI.Schedule(()=>RefreshHasReplies(below));
        }
        
        // Branches are requested whenever the anchor is collapsed or is a branch itself.
        var includeBranches = below?.Expanded == false || below?.GetData<Payload>()?.Branch == true;
        ICommentThreadEngine? dataProvider = this.engine;
        // Parent id is the branch's record id, or Root for the tree root; depth is 3 when the
        // thread has no root comment and Depth otherwise.
        var range = dataProvider.GetRange(
                branch?.GetData<Payload>()?.Record?.Id ?? Root,
                below?.GetData<Payload>()?.Record?.Id,
                includeBranches,
                PageSize,
                Root == null ? 3 : Depth,
                SortMode
            );
        // Each load bumps the loader's token; AppendData and OnError drop results carrying an
        // older token.
        int token = ++trigger.GetData<Payload>().LoadToken;

        // The comment total is set only from the first page of the top-level list, that is, the
        // tree root with no anchor yet.
        var updateTotal = branch == tree && below == null;
        var loading = range.ObserveOn(updates)
                .Subscribe(
                        data =>
                        {
                            this.AppendData(token, trigger, data, updateTotal);
                        },
                    ex =>
                    {
                        this.OnError(token, trigger, ex);
                    }
                );
        
        // Disposing the previous subscription ends any load still running from this loader.
        trigger.GetData<Payload>().Loading?.Dispose();
        trigger.GetData<Payload>().Loading = loading;
        var loader = (LoaderItem)trigger.GetData<Payload>().Item;
        schedulers.UI.Schedule(() =>
        {
            loader.SetState(AsyncOperationState.Running);
        });
    }

    /// <summary>
    /// Returns the path between ancestors from this thread root to the first thats not a part of this thread.  
    /// </summary>
    private IEnumerable<string> BuildPath(Node node)
    {
        // Yields the thread path without its last entry, then the comment ids from the top of this
        // thread down to the node; with Path ["a","b"] and node d under root comment b, it yields
        // a, b, d.
        foreach (string s in this.Path?.SkipLast(1) ?? Array.Empty<string>())
        {
            yield return s;
        }
        foreach (var s in this.CommentsAscending(node).Reverse())
        {
            yield return s;
        }
    }

    /// <summary>
    /// Walks up to the tree root; every node on the way must hold a CommentItem, or the cast
    /// throws.
    /// </summary>
    private IEnumerable<string> CommentsAscending(Node? node)
    {
        while (node != null && node != tree)
        {
            yield return ((CommentItem)node.GetData<Payload>().Item).Id;
            node = node.Parent;
        }
    }
    
    /// <summary>
    /// Returns the last visible comment node for a given branch.
    /// If the branch is expanded, the enumeration is recursive, otherwise returns
    /// the last visible comment node.
    /// </summary>
    private static Node? LastVisibleDescendant(Node node)
    {
        // Only CommentNode children are considered, so loaders, subthread links and previews never
        // become the anchor.
        var lastChild = node.Children.LastOrDefault(n => n.NodeType == CommentNode);
        if (lastChild == null)
        {
            return null;
        }
        // Branch nodes and nodes past Depth are returned as they are; their own paging covers what
        // is beneath them.
        if (lastChild.GetData<Payload>().Branch || lastChild.Level - 1 >= Depth)
        {
            return lastChild; // don't navigate inside nested subthread
        }
        if (lastChild.Children.Count > 0 && lastChild.Expanded)
        {
            return LastVisibleDescendant(lastChild);
        }
        return lastChild;
    }

    /// <summary>
    /// Merges one page into the tree in place of the loader that asked for it, then appends a new
    /// loader or ends paging for that parent.
    /// </summary>
    private void AppendData(int token, Node trigger, CommentRange data, bool updateTotal)
    {
        // A result from a load that was replaced or retried is dropped.
        if (trigger.GetData<Payload>().LoadToken != token)
        {
            return;
        }
        trigger.GetData<Payload>().Loading = null;
        Node parent = trigger.Parent;
        HashSet<Node> invalidateNodes = new();
        
        var removeNodes = new List<Node> { trigger };
        var addNodes = new List<Node>();
        invalidateNodes.Add(trigger.Parent);
        
        // Records already in the map are removed first and inserted again below, so a comment
        // returned twice ends up with a single node.
        foreach (var record in data.Comments)
        {
            if (this.map.TryGetValue(record.Id, out Node? n))
            {
                removeNodes.Add(n); // node already exists -> replace it
                invalidateNodes.Add(n.Parent);
                map.Remove(record.Id);
            }
        }
        // The flat indices are taken from this removal before any insertion.
        var removed = this.tree.Remove(removeNodes).Removed;
        // Removed nodes release their subscriptions right away.
        this.TearDown(removeNodes);

        foreach (var record in data.Comments)
        {
            Node? p = null;
            if (Root != null)
            {
                // Records must arrive parents first; a ParentId with no node in the map throws.
                // With a Root, the root record hangs under the tree root.
                p = record.Id == Root ? tree : map[record.ParentId];
            }
            else
            {
                p = record.ParentId == null ? tree : map[record.ParentId];
            }

            if (p != null && p.Level + 1 - 1 <= Depth)
            {
                var comment = this.CreateCommentNode(record, CommentNode, p.Level + 1);
                // New comments go after the last comment child, ahead of any loader or subthread
                // node the parent already has.
                int lastCommentIndex = p.Children.LastOrDefault(n => n.NodeType == CommentNode)?.Index ?? -1;
                p.Children.InsertNode(lastCommentIndex + 1, comment);
                invalidateNodes.Add(p);
                invalidateNodes.Add(comment);
                addNodes.Add(comment);

                // replies
                if (comment.Level - 1 == Depth && (record.DescendantCount > 0 || record.DescendantCount == -1))
                {
                    var subthread = this.CreateSubthreadNode(comment);
                    comment.Children.AddNode(subthread);
                    addNodes.Add(subthread);
                }
            }
        }
        
        // append loader or remove trigger
        if (MayHaveMoreToLoad(parent) == false || data.Comments.Count == 0)
        {
            parent.GetData<Payload>().Branch = false;
            if (parent == tree && parent.Children.Count == 0)
            {
                parent.Children.AddNode(noCommentsNode);
                addNodes.Add(noCommentsNode);
            }
        }
        else
        {
            // The new loader loads on its own only under a level-0 parent.
            var loader = CreateLoaderNode(parent, parent.Level == 0);
            parent.Children.AddNode(loader);
            invalidateNodes.Add(parent);
            addNodes.Add(loader);
        }

        var result = new TreeOperationResult
        {
            Removed  = removed,
            Inserted = addNodes.Select(n => this.tree.GetPlainIndex(n)).Where(i => i >= 0).ToArray()
        };
        this.Apply(result);
        schedulers.UI.Schedule(() =>
        {
            RefreshHasReplies(invalidateNodes);
        });
        if (updateTotal)
        {
            // SetTotal overwrites the count; postings adjust it with UpdateTotal.
            SetTotal(data.Total);
        }
    }

    /// <summary>
    /// Tells whether a branch may still have unloaded comments by comparing its known descendant
    /// count with what is loaded beneath it.
    /// </summary>
    private static bool MayHaveMoreToLoad(Node branch)
    {
        // Nodes deeper than Depth never page inline.
        if (branch.Level - 1 >= Depth)
            return false; // subthread is collapsed
        
        var descendantCount = branch.GetData<Payload>().DescendantCount;
        if (descendantCount == -1)
            return true; // unknown descendant count

        // Example: a branch with DescendantCount 5 holding two loaded leaves, one with two loaded
        // replies, counts 1 + 2 + 1 = 4, which is below 5, so more may be loaded.
        return CountDescendants(branch) < descendantCount;

        int CountDescendants(Node node)
        {
            int c = 0;
            foreach (var child in node.Children.Where(n => n.NodeType == CommentNode))
            {
                ++c;
                Payload p = child.GetData<Payload>();
                // Below a branch, or past Depth, the child's reported count stands in for its
                // loaded subtree, since those replies are paged elsewhere.
                if (p.Branch == true || node.Level - 1 >= Depth)
                {
                    c += p.DescendantCount;
                }
                else
                {
                    c += CountDescendants(child);
                }
            }

            return c;
        }
    }

    /// <summary>
    /// Toggles the node or, for a positive level, its ancestor at that level.
    /// When the toggled node is the last visible comment of its enclosing branch,
    /// loading of that branch is resumed.
    /// </summary>
    private void Toggle(Node node, int level)
    {
        // Runs on the updates scheduler so the toggle cannot interleave with page loads or
        // postings.
        updates.Schedule(() => ToggleInternal(node, level));
        return;
        void ToggleInternal(Node node, int level)
        {
            Action? postToggle = null;
            
            if (level > 0)
            {
                // For a positive level, takes the element at position level - 1 of node.Parents()
                // instead of the node itself.
                var p = node.Parents().Skip(level - 1).FirstOrDefault();
                node = p;
            }

            if (node == null)
            {
                return;
            }
            
            TreeOperationResult result;
            // Expanding a collapsed branch that is the last visible comment of its outer branch
            // hands its paging back to the outer branch: its own loader is removed and loading
            // continues there once the toggle is applied.
            if (node.Expanded == false && node.GetData<Payload>().Branch == true)
            {
                Node? outerBranch = node.Parents().FirstOrDefault(p => p.GetData<Payload>().Branch);
                if (outerBranch != null && LastVisibleDescendant(outerBranch) == node)
                {
                    node.GetData<Payload>().Branch = false;
                    var loader = node.Children.Last(); // presumed loader
                    node.Children.RemoveNode(loader);
                    this.TearDown(loader);
                    postToggle = ()=>ContinueLoading(outerBranch);
                }
            }
            result = this.tree.Toggle(node);
            // Expanding also asks the view to scroll to the revealed items.
            this.Apply(result, UpdateFlags.Animate | (node.Expanded ? UpdateFlags.ScrollToNew : UpdateFlags.None));

            schedulers.UI.Schedule(() =>
            {
                ((CommentItem)node.GetData<Payload>().Item).Expanded = node.Expanded;
            });

            // Collapsing a plain node that is the outer branch's anchor also resumes outer
            // loading, since the anchor's visible replies are gone.
            if (node.Expanded == false && node.GetData<Payload>().Branch == false)
            {
                Node? outerBranch = node.Parents().FirstOrDefault(p => p.GetData<Payload>().Branch);
                if (outerBranch != null && LastVisibleDescendant(outerBranch) == node)
                {
                    postToggle = ()=>ContinueLoading(outerBranch);
                }
            }
            
            postToggle?.Invoke();
        }

        // Restarts a load only when the branch's last child is a loader with a load running, so
        // the new request uses the updated anchor; LoadNextPage disposes the old one.
        void ContinueLoading(Node branch)
        {
            var last = branch.Children.Last();
            var data = last.GetData<Payload>();
            if (data.Item is LoaderItem && data.Loading != null)
            {
                this.LoadNextPage(last);
            }
        }
    }

    private void Reply(Node node)
    {
        if (Readonly)
        {
            return;
        }
        var branchPath = this.BuildPath(node).ToArray();
        // Nodes past Depth open a separate thread view for the reply; shallower ones raise a
        // ReplyRequest that posts back through Post with the path built here.
        if (node.Level - 1 >= Depth)
        {
            OpenThread?.Invoke(new OpenThreadParams
            {
                Root  = (CommentItem)node.GetData<Payload>().Item,
                Path  = branchPath,
                Reply = true
            });
        }
        else
        {
            replyRequests.OnNext(new ReplyRequest(Post)
            {
                Path = branchPath
            });
        }
    }

    private Node CreateLoaderNode(Node root, bool auto = false)
    {
        var node = new Node
        {
            NodeType = LoaderNode
        };
        // The loader's load action goes through NextPage, so repeated triggers during a load are
        // ignored.
        var loader = new LoaderItem(()=>NextPage(node), level => Toggle(node, level))
        {
            Level = root.Level + 1,
            Auto = auto
        };
        node.Data = new Payload
        {
            Item = loader,
        };
        return TrackNode(node);
    }

    private Node CreateSubthreadNode(Node root)
    {
        // The root must be a comment node, since its CommentItem becomes the root of the thread
        // the link opens.
        var comment = (CommentItem)root.GetData<Payload>().Item;
        var subthreadNode = new Node();
        // Opening the link passes the comment and the path from BuildPath; toggling goes through
        // the subthread node's own Toggle.
        var subthread = new SubthreadItem(()=>OpenThread?.Invoke(new OpenThreadParams
        {
            Root = comment,
            Path = this.BuildPath(root).ToArray()
        }), level => Toggle(subthreadNode, level))
        {
            Level = root.Level + 1,
        };
        subthreadNode.Data = new Payload { Item = subthread };
        return TrackNode(subthreadNode);
    }

    private Node CreateCommentNode(CommentContract record, int nodeType, int level)
    {
        var node = new Node
        {
            Expanded = true,
            NodeType = nodeType,
        };
        
        var item = new CommentItem(record)
        {
            Id              = record.Id,
            ParentId        = record.ParentId,
            DescendantCount = record.DescendantCount,
            Level           = level,
            OnToggle        = a => Toggle(node, a),
            OnReply         = () => Reply(node),
            Message         = this.messageFactory.CreateFrom(record, scope),
            Rating = new Rating
            {
                Rate = new RelayCommand(
                    () =>
                    {
                        // A user's own comments cannot be rated; a toast is shown instead of the
                        // rating sheet.
                        if (record.Author?.Id == user.CurrentUserData.Id)
                        {
                            toasts.ShowToast("Can't rate own comments.");
                        }
                        else
                        {
                            navigation.Present<RateSheetViewModel>(
                                new RateSheetViewModel.Params
                                {
                                    Title = "Rate comment",
                                    Id = record.Id,
                                    Type = ItemType.Comment
                                }
                            );
                        }
                    }
                )
            }.Set(record.Rating)
        };
        
        var data = new Payload
        {
            Item            = item,
            Record          = record,
            DescendantCount = record.DescendantCount,
        };
        node.Data = data;

        // Registering in the map overwrites any older node with the same id.
        map[record.Id] = node;
        
        // Live rating updates are tied to the node's scope, so TearDown stops them when the node
        // leaves the tree.
        this.rater.RatesFor(record.Id, ItemType.Comment)
                  .Subscribe(rate =>
                  {
                      rate.Sync.ObserveOn(schedulers.UI).Subscribe(value =>
                                                                   {
                                                                       // On each sync, the current user's vote is set first
                                                                       // from the rate's score, then the synced value.
                                                                       item.Rating.Set(new RatingVote{Score = rate.Score, CreatedOn = DateTime.UtcNow});
                                                                       item.Rating.Set(value);
                                                                   }, 
                                                                   e =>
                                                                   {
                                                                   }
                                                                  );
                  }
                 )
                  .InScopeOf(data.Scope);

        return TrackNode(node);
    }

    private Node CreateCommentPreviewNode(CommentPosting posting, int level)
    {
        var node = new Node
        {
            Expanded = true,
            NodeType = CommentPreviewNode,
        };
        
        // The preview gets a random id and is never put in the map; replying is off and its rating
        // command can never run.
        var preview = new CommentItem
        {
            OnToggle  = a => Toggle(node, a),
            OnReply = null,
            Id        = Guid.NewGuid().ToString(),
            ParentId  = posting.Data.ReplyTo,
            DescendantCount = 0,
            Level     = level,
            Rating    = new Rating()
            {
                Rate = new RelayCommand(() =>
                                        {
                                            
                                        }, () => false)
            },
            Message =
                this.messageFactory.CreateFromText(user.CurrentUserData.Brief(), posting.Data.Text),
            Sending = new Sending(
                posting.State.ObserveOn(schedulers.UI),
                retry: () => posting.Send(this.threadId)
            )
        };
        var node_data = new Payload
        {
            Item = preview,
        };

        node.Data = node_data;
        
        return TrackNode(node);
    }

    /// <summary>
    /// Adds the node's scope to nodesScope so Refresh or Dispose releases the node's subscriptions.
    /// </summary>
    private Node TrackNode(Node node)
    {
        var nodeScope = node.GetData<Payload>()?.Scope;
        // ReSharper disable once NullCoalescingConditionIsAlwaysNotNullAccordingToAPIContract
        if (nodeScope != null)
        {
            nodesScope.Add(nodeScope);
        }
        return node;
    }

    /// <summary>
    /// Disposes the node's subscriptions and stops tracking its scope.
    /// </summary>
    private void TearDown(Node node)
    {
        var nodeScope = node.GetData<Payload>()?.Scope;
        if (nodeScope != null)
        {
            nodeScope.Dispose();
            nodesScope.Remove(nodeScope);
        }
    }

    private void TearDown(IEnumerable<Node> nodes)
    {
        foreach (var nodeScope in nodes)
        {
            TearDown(nodeScope);
        }
    }
    
    /// <summary>
    /// Turns a tree operation into list edits in one batch run on the UI scheduler, with the given
    /// flags visible to the view only during that batch.
    /// </summary>
    private void Apply(TreeOperationResult result, UpdateFlags flags = UpdateFlags.None)
    {
        var batch = new List<Action>();
        // While refreshing, the list still shows the old tree, so the batch first resets it to one
        // item read from the tree when the batch runs, giving the index edits that follow a
        // matching starting point.
        if (refreshing.Value == true)
        {
            batch.Add(() =>
            {
                this.items.Clear();
                this.items.Set(new[] {tree.Descendants().Last().GetData<Payload>().Item});
            });
        }
        
        ProcessRemovals(batch, this.items, this.tree, result);

        ProcessInsertions(batch, this.items, this.tree, result);
        
        schedulers.UI.Schedule(() =>
        {
            ItemsUpdateFlags = flags;
            foreach (var a in batch)
            {
                a();
            }
            ItemsUpdateFlags = UpdateFlags.None;
            // Only the first batch after a refresh ends the refreshing state.
            if (refreshing.Value)
            {
                refreshing.OnNext(false);
            }
        });
        return;
        
        // Groups sorted indices into runs of consecutive positions; the indices are positions
        // before any removal, so each run is shifted by the items removed before it. Example:
        // {2,3,7} gives RemoveRange(2,2), then RemoveRange(5,1).
        void ProcessRemovals(IList<Action> batch, ObservableCollectionEx<Item> items, Tree tree, TreeOperationResult result)
        {
            if (result.Removed.Length == 0)
            {
                return;
            }
            List<int> removed_idx_sorted = result.Removed.OrderBy(index => index).ToList();
            int position = removed_idx_sorted[0];
            int count = 1;
            int offset = 0;
            for (var i = 1; i < removed_idx_sorted.Count; ++i)
            {
                if (removed_idx_sorted[i] - removed_idx_sorted[i - 1] == 1)
                {
                    count++;
                }
                else
                {
                    RemoveRange(position - offset, count);
                    offset += count;
                    position = removed_idx_sorted[i];
                    count = 1;
                }
            }
            RemoveRange(position - offset, count);
                
            return;
        
            void RemoveRange(int position, int count)
            {
                batch.Add(() => items.RemoveRange(position, count));
            }
        }

        // Indices are final positions, so runs inserted in ascending order need no shift; each
        // run's items are read from the tree at that range. Example: {4,5,9} gives InsertRange(4,
        // 2 items), then InsertRange(9, 1 item).
        void ProcessInsertions(IList<Action> batch, ObservableCollectionEx<Item> items, Tree tree, TreeOperationResult result)
        {
            if (result.Inserted.Length == 0)
            {
                return;
            }
            List<int> inserted_idx_sorted = result.Inserted.OrderBy(index => index).ToList();
            int position = inserted_idx_sorted[0];
            int count = 1;
            for (var i = 1; i < inserted_idx_sorted.Count; ++i)
            {
                if (inserted_idx_sorted[i] - inserted_idx_sorted[i - 1] == 1)
                {
                    count++;
                }
                else
                {
                    InsertRange(position, tree.GetRange(position,count).Select(n => n.GetData<Payload>().Item).ToArray());
                    position = inserted_idx_sorted[i];
                    count = 1;
                }
            }
            InsertRange(position, tree.GetRange(position,count).Select(n => n.GetData<Payload>().Item).ToArray());
            return;

            void InsertRange(int position, IList<Item> range)
            {
                batch.Add(() => items.InsertRange(position, range));
            }
        }
    }
    
    /// <summary>
    /// Moves one item between flat positions instead of removing and inserting it.
    /// </summary>
    private void ApplyMove(int from, int to, UpdateFlags flags = UpdateFlags.None)
    {
        schedulers.UI.Schedule(() =>
            {
                ItemsUpdateFlags = flags;
                items.Move(from, to);
                ItemsUpdateFlags = UpdateFlags.None;
            }
        );
    }

    /// <summary>
    /// An item has replies when its count is positive or when it has any child node, loaders and
    /// subthread links included.
    /// </summary>
    private static void RefreshHasReplies(Node node)
    {
        var data = node.GetData<Payload>();
        if (data.Item is CommentItem item)
        {
            item.HasReplies = data.DescendantCount > 0 || node.Children.Count > 0;
        }
    }
    
    private static void RefreshHasReplies(IEnumerable<Node> nodes)
    {
        foreach (var node in nodes)
        {
            CommentThread.RefreshHasReplies(node);
        }
    }

    private void SetTotal(int total)
    {
        schedulers.UI.Schedule(() => commentTotal.SetCount(total));
    }
    
    /// <summary>
    /// Adds to the current total, where SetTotal replaces it.
    /// </summary>
    private void UpdateTotal(int delta)
    {
        schedulers.UI.Schedule(() => commentTotal.UpdateCount(delta));
    }
    
    private static IScheduler CreateUpdatesScheduler()
    {
        return new TreeUpdatesScheduler();
    }
    
    /// <summary>
    /// Disposes the postings subscription and every node scope through threadScope.
    /// </summary>
    public void Dispose()
    {
        threadScope.Dispose();
    }

    internal static int ComputeIndex(Node parent, SortMode sort)
    {
        // Example: with children [c0, c1, loader] and a non-Recent sort the index is 2, just
        // before the loader; an empty parent gives 0.
        return sort == SortMode.Recent
            ? 0
            : (parent.Children.LastOrDefault(n => n.NodeType == CommentNode || n.NodeType == CommentPreviewNode)?.Index ?? -1) + 1;
    }


    /// <summary>
    /// Per-node state: the view item, the source record, whether the node pages its own children
    /// (Branch), its reply count (-1 when unknown), the running load and its token, and the scope
    /// for its subscriptions.
    /// </summary>
    private class Payload
    {
        public Item Item { get; set; }
        public CommentContract Record { get; set; }
        public bool Branch { get; set; }          
        public int DescendantCount { get; set; }
        public IDisposable? Loading { get; set; }
        public int LoadToken { get; set; }
        public CompositeDisposable Scope { get; } = new();
    }

    public interface Item
    { }

    public interface IIndentedItem : Item
    {
        int Level { get; }
        
        void Toggle(int level);
    }

    /// <summary>
    /// View item for a loader row; Load starts the next page and State reports the load's progress.
    /// </summary>
    public class LoaderItem : ObservableObject, IIndentedItem
    {
        private readonly Action         action;
        private readonly Action<int> toggle;
        AsyncOperationState state;
        public LoaderItem(Action action, Action<int> toggle)
        {
            this.action = action;
            this.toggle = toggle;
        }
        public int   Level { get; init; }
	    public bool  Auto { get; init; }
	    public AsyncOperationState State => this.state;
        
	    public void Load()
	    {
		    this.action();
	    }
	    
		public void Toggle(int level)
		{
			this.toggle(level);
		}

	    /// <summary>
	    /// Called on the UI scheduler; raises the change for State.
	    /// </summary>
	    internal void SetState(AsyncOperationState state)
	    {
		    this.state = state;
            this.OnPropertyChanged(nameof(this.State));
	    }
    }

    /// <summary>
    /// View item for a comment or a local preview; toggling and replying are routed back to the
    /// thread through OnToggle and OnReply.
    /// </summary>
    public class CommentItem : ObservableObject, IIndentedItem
    {
        private bool hasReplies;
        private int descendantCount;

        public CommentItem()
        { }

        public CommentItem(CommentContract data)
        {
            this.Id = data.Id;
            this.ParentId = data.ParentId;
            this.DescendantCount = data.DescendantCount;
        }
        
        public string              Id              { get; init; }
        public string              ParentId        { get; init; }
        public int                 Level           { get; init; }
        public CommentMessageItemViewModel Message { get; init; }
        public Rating              Rating          { get; init; }
        
        /// <summary>
        /// Kept in step with the node's count by IncrementDescendants on the UI scheduler.
        /// </summary>
        public int                 DescendantCount { 
            get => descendantCount;
            internal set => this.SetAndRaiseIfChanged(ref descendantCount, value);
        }

        bool expanded = true;
        public bool                Expanded { 
            get => expanded;
            internal set => this.SetAndRaiseIfChanged(ref expanded, value);
        }

        public bool                HasReplies {
            get => hasReplies;
            internal set => this.SetAndRaiseIfChanged(ref hasReplies, value);
        }

        public Sending?            Sending    { get; init; }
        internal Action<int>?      OnToggle   { get; init; }
        internal Action?           OnReply    { get; init; }
        
        public void Toggle(int level = 0)
        {
            OnToggle?.Invoke(level);
        }

        public void Reply()
        {
            OnReply?.Invoke();
        }
    }

    public class Rating : ObservableObject
    {
        private RatingVote? vote;
        private RatingValue? value;
        private ScoreValue score;

        /// <summary>
        /// A comment is hidden only when a vote is set and the rating value scores below 3.
        /// </summary>
        public bool Hidden => this.vote is not null && value?.Score < 3;

        public ScoreValue Score
        {
            get => this.score;
            internal set => this.SetAndRaiseIfChanged(ref this.score, value);
        }

        internal Rating Set(ContentRating rating)
        {
            this.Set(rating.Value);
            this.Set(rating.Vote); 
            return this;
        }

        internal void Set(RatingValue value)
        {
            this.value = value;
            // Scores below 3 show as zero; a value of 2 with 10 votes becomes ScoreValue(0, 0).
            this.Score = value.Score < 3
                ? new ScoreValue(0, 0)
                : new ScoreValue(value.Score, value.VotesCount);
            // Hidden reads both value and vote, so each setter raises it.
            this.OnPropertyChanged(nameof(this.Hidden));
        }

        internal void Set(RatingVote? vote)
        {
            this.vote = vote;
            this.OnPropertyChanged(nameof(this.Hidden));
        }

        public IRelayCommand Rate { get; init; }
    }

    /// <summary>
    /// Shows a preview's send state and allows a retry.
    /// </summary>
    public class Sending : ObservableObject
    {
        private readonly Action                    retry;
        private          AsyncOperationState state;

        public Sending(IObservable<AsyncOperationState> state, Action retry)
        {
            this.retry = retry;
            // The state stream arrives on the UI scheduler for previews, so State changes are
            // raised there.
            state.Subscribe(s => State = s);
        }
        public AsyncOperationState State
        {
            get => this.state;
            private set => this.SetAndRaiseIfChanged(ref this.state, value);
        }
        
        public void Retry()
        {
            // A retry is only allowed after a failed attempt.
            if (State == AsyncOperationState.Failed)
            {
                retry();
            }
        }
    }

    /// <summary>
    /// View item for a link to a deeper subthread; Open shows it in a separate thread view.
    /// </summary>
    public class SubthreadItem : IIndentedItem
    {
        private readonly Action         action;
        private readonly Action<int> toggle;
        public SubthreadItem(Action action, Action<int> toggle)
        {
            this.action = action;
            this.toggle = toggle;
        }
        public int Level { get; init; }

        public void Open()
        {
            this.action();
        }
        
        public void Toggle(int level)
        {
            this.toggle(level);
        }
    }

    public class NoCommentsItem : Item
    { }

    /// <summary>
    /// Hints for the view while one batch of list edits is applied.
    /// </summary>
    [Flags]
    public enum UpdateFlags
    {
        None = 0,
        Animate = 1 << 0,
        ScrollToNew = 1 << 1,
    }

    /// <summary>
    /// Arguments for opening a comment as its own thread; Reply asks for a reply to it right away.
    /// </summary>
    public struct OpenThreadParams {
        public CommentItem? Root { get; set; }
        public string[]     Path        { get; set; }
        public bool         Reply       { get; set; }
    }
    
    /// <summary>
    /// Ensures that updates run consistently and in sequence in order of scheduling.
    /// The scheduling itself isn't time-considerate, so no assumptions about the absolute ordering
    /// could be made; with tiny delays between schedule and the action -> should be fine though.
    /// Used to prevent corrupted/inconsistent states when comments are added, replaced, and the treeview toggled
    /// at different timings and the seemingly random intervals between collection operations.
    /// </summary>
    public class TreeUpdatesScheduler: IScheduler
    {
        public DateTimeOffset Now => Scheduler.Now;

        private readonly object                    gate       = new();
        private readonly Queue<ScheduledItem<TimeSpan>> queue      = new();
        private bool processing;

        /// <summary>
        /// Queues the action and starts one thread-pool worker only when none is running, so queued
        /// actions run one at a time in the order scheduled.
        /// </summary>
        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
        {
            var item = new ScheduledItem<TimeSpan, TState>(this, state, action, TimeSpan.Zero);
            lock (gate)
            {
                queue.Enqueue(item);
                if (!processing)
                {
                    processing = true;
                    ThreadPool.QueueUserWorkItem(_ => ProcessQueue());
                }
            }
            return item;
        }

        /// <summary>
        /// Delayed scheduling is not supported; only immediate scheduling is.
        /// </summary>
        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            throw new NotSupportedException();
        }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Takes a snapshot of the queue under the lock and runs it outside the lock; actions
        /// queued while running join the next round, and the worker clears processing only when the
        /// queue is empty.
        /// </summary>
        private void ProcessQueue()
        {
            while (true)
            {
                ScheduledItem<TimeSpan>[]? items = null;
                lock (gate)
                {
                    if (queue.Count > 0)
                    {
                        items = queue.ToArray();
                        queue.Clear();
                    }
                    else
                    {
                        processing = false;
                        break;
                    }   
                }
            
                foreach (var item in items)
                {
                    item.Invoke();
                }
            }
        }
    }

    public class PostingsObserver: IObserver<CommentPosting>, IDisposable
    {
        /// <summary>
        /// A weak reference, so the engine's postings stream does not keep the thread alive.
        /// </summary>
        private readonly WeakReference<CommentThread> weak;
        private readonly CompositeDisposable      disposables = new();
        public PostingsObserver(CommentThread thread)
        {
            this.weak = new WeakReference<CommentThread>(thread);
        }

        public IDisposable Observe(IObservable<CommentPosting> observable)
        {
            var subsciption = observable.Subscribe(this);
            disposables.Add(subsciption);
            // Disposing the returned handle removes the subscription from the set, which also
            // disposes it.
            return Disposable.Create(() => disposables.Remove(subsciption));
        }

        void IObserver<CommentPosting>.OnCompleted()
        { }

        void IObserver<CommentPosting>.OnError(Exception error)
        { }

        void IObserver<CommentPosting>.OnNext(CommentPosting value)
        {
            if (this.weak.TryGetTarget(out CommentThread? thread))
            {
                thread.OnNewPosting(value);
                return;
            }
            // Once the thread has been collected, the next posting ends every subscription held
            // here.
            disposables.Dispose();
        }
        
        public void Dispose()
        {
            disposables.Dispose();
        }
    }
}
