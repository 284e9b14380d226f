/*
 * Holds a code string and its description, with an integer id and an optional category id.
 */
namespace Nornetix.Core.Data.CptCodes
{
    public class CptCode
    {
        public int Id { get; set; }
        public int? CptCodeCategoryId { get; set; }
        public string CptCode_ { get; set; }
        public string Description { get; set; }
    }
}
