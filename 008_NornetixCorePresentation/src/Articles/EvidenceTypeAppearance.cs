/*
 * Chooses the label and background color for an article's badge: its evidence type when the type
 * id is known, otherwise a New Article badge for an article published within the last six months,
 * otherwise no badge at all.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Evidence;

namespace Nornetix.Core.Presentation.Articles
{
    public class EvidenceTypeAppearance
    {
        public string Text { get; set; }
        public string BackgroundColor { get; set; }

        public static string GetBackgroundColor(int typeId) =>
            colors.TryGetValue(typeId, out var color) ? color : colors[3];

        /// <summary>
        /// Id 3 counts as unknown even though it has a color, and GetBackgroundColor also falls
        /// back to that color for ids without one.
        /// </summary>
        public static bool IsKnownType(int typeId) => typeId != 3 && colors.ContainsKey(typeId);

        public static EvidenceTypeAppearance Of(ArticleItem article)
        {
            return AppearanceOfArticleWith(article.EvidenceType, article.PubDate);
        }

        public static EvidenceTypeAppearance Of(ArticleListItem article)
        {
            return AppearanceOfArticleWith(article.EvidenceType, article.PubDate);
        }

        static EvidenceTypeAppearance AppearanceOfArticleWith(EvidenceType type, DateTime? pubDate)
        {
            if (type != null && IsKnownType(type.Id))
            {
                return new EvidenceTypeAppearance
                {
                    Text = type?.Name.ToUpper(),
                    BackgroundColor = GetBackgroundColor(type.Id),
                };
            }

            // A null publication date makes the comparison false, so such an article gets null.
            if (pubDate > DateTime.Now.AddMonths(-6))
            {
                return new EvidenceTypeAppearance
                {
                    Text = "New Article", BackgroundColor = NewArticle,
                };
            }

            return null;
        }

        static readonly Dictionary<int, string> colors = new()
        {
            [1] = "#AD26C1",
            [5] = "#712112",
            [4] = "#EFC3EF",
            [2] = "#6396E7",
            [3] = "#ffffffff",
        };

        public static readonly string NewArticle = "#58AB59";
    }
}
