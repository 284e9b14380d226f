/*
 * Holds the id and display name of a group resource category.
 */
namespace Nornetix.Core.BusinessLogic.Groups
{
    public class GroupResourceCategory
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
