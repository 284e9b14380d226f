/*
 * Computes the next progress integer from the current one.
 */
namespace Nornetix.Core.Presentation.Content
{
    public interface IProgressValueIterator
    {
        int GetNext(int current);
    }
}
