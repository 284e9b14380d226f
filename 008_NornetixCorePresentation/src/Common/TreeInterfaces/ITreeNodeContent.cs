/*
 * Node content that the caller reads back as a type it chooses through the generic GetData.
 */
namespace Nornetix.Core.Presentation.Common.TreeInterfaces
{
    public interface ITreeNodeContent
    {
        T GetData<T>();
    }
}
