/*
 * Base tree node, made of its content and an integer node type code.
 */
namespace Nornetix.Core.Presentation.Common.TreeInterfaces
{
    public interface ITreeNode
    {
        ITreeNodeContent NodeContent { get; }
        int NodeType { get; }
    }
}
