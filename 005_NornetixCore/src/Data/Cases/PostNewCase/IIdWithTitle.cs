/*
 * Read-only contract for items that expose an integer id and a title.
 */
namespace Nornetix.Core.Data.Cases.PostNewCase
{
    public interface IIdWithTitle
    {
        public int Id { get; }
        public string Title { get; }
    }
}
