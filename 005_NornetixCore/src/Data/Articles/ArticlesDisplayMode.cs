/*
 * Three-way choice for displaying articles, with All as the implicit default value 0.
 */
namespace Nornetix.Core.Data.Articles
{
    public enum ArticlesDisplayMode
    {
        All,
        For,
        Against
    }
}
