namespace Nornetix.Core.BusinessLogic.Notification
{
    using System.Linq;
    using System.Collections.Generic;

    /// <summary>
    /// Category extensions.
    /// </summary>
    public static class CategoryExtension
    {
        /// <summary>
        /// Get category id from category enum.
        /// </summary>
        /// <returns>category id</returns>
        /// <param name="category">Category.</param>
        public static string CategoryId(this Category category)
        {
            if (category == Category.StudyPlanNotification)
            {
                // Gives "QuataviaStudyPlanNotification".
                return $"Quatavia{Category.StudyPlanNotification}";
            }

            return "Quatavia";
        }

        /// <summary>
        /// Parse category id to category
        /// </summary>
        /// <returns>The category.</returns>
        /// <param name="category">Category id.</param>
        public static Category ParseCategory(this string category)
        {
            // Lowercased on both sides, so matching ignores case. Unknown ids fall back to
            // Default; a null id throws here.
            if (!mapping.TryGetValue(category.ToLower(), out var result))
            {
                return Category.Default;
            }

            return result;
        }

        /// <summary>
        /// Built from CategoryId itself so parsing always round-trips. Every member except
        /// StudyPlanNotification yields the same id, so a new member without its own id makes
        /// ToDictionary throw a duplicate-key error.
        /// </summary>
        private static Dictionary<string, Category> mapping = System.Enum
            .GetValues(typeof(Category))
            .OfType<Category>()
            .ToDictionary(x => x.CategoryId().ToLower(), x => x);
    }
}
