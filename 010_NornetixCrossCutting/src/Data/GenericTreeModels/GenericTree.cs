/*
 * Walks a tree given only its root and a child-selector function, depth-first with each node
 * visited before its children, and passes every node along with a dotted path of the child indices
 * from Indexed. The walk stops as soon as the callback returns LoopAction.Break. FirstOrDefault is
 * built on this walk, while DumpTo does its own recursion and logs bracketed paths through
 * ILogger.
 */
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.CrossCutting.Data.GenericTreeModels;

public class GenericTree<T>
{
    public record Description<T1>(T1 Item, string Path);

    private readonly T root;
    private readonly Func<T, IEnumerable<T>> getChildren;

    public GenericTree(T root, Func<T, IEnumerable<T>> getChildren)
    {
        this.root = root;
        this.getChildren = getChildren;
    }

    public void ForEach(Func<Description<T>, LoopAction> action)
    {
        // A Break result is returned upward so every enclosing level stops too; the root's path is
        // "0", and each child appends "." plus its index.
        LoopAction ForEach(T item, Func<Description<T>, LoopAction> c, string path)
        {
            if(c(new(item, path)) == LoopAction.Break)
            {
                return LoopAction.Break;
            }
            foreach(var (x, idx) in getChildren(item).Indexed())
            {
                if(ForEach(x, c, $"{path}.{idx}") == LoopAction.Break)
                {
                    return LoopAction.Break;
                }
            }
            return LoopAction.Nop;
        }
        ForEach(this.root, action, "0");
    }

    public Description<T> FirstOrDefault(Func<Description<T>, bool> condition)
    {
        // Paths are never empty because the root's is "0", so an empty Path in the result means no
        // node matched and Item is default.
        var description = new Description<T>(default(T), string.Empty);
        ForEach(x =>
        {
            if(condition(x))
            {
                description = x;
                return LoopAction.Break;
            }
            return LoopAction.Nop;
        });
        return description;
    }

    public void DumpTo(ILogger logger, string prefix = "")
    {
        // The root is "[0]", and each child's path is prefix + parent path + "." + type name +
        // "[idx]". Since the parent path already carries the prefix, it repeats per level: with
        // prefix "p", a grandchild reads "pp[0].Node[0].Node[1]".
        dump(this.root,"[0]");
        void dump(T item, string path)
        {
            logger.Debug($"{path}","/Users/vagrant/git/Nornetix.CrossCutting/Data/GenericTreeModels/GenericTree.cs");
            foreach(var (x, idx) in getChildren(item).Indexed())
            {
                dump(x, $"{prefix}{path}.{x!.GetType().Name}[{idx}]");
            }
        }
    }
}
