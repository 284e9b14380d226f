/*
 * Chooses an image source for a post and checks whether it has a free PDF link.
 */
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.Data.Common;
using System;
using System.Linq;

namespace Nornetix.Core.BusinessLogic.Evidence
{
    public static class PostItemExtension
    {
        /// <summary>
        /// A non-null post without JournalClub uses its first image, or "Evidence-default" when
        /// Images is null or empty. A post with JournalClub, or a null post, falls through to the
        /// journal cover.
        /// </summary>
        public static string GetImageSrc(this PostItem post)
        {
            if (post != null && post.JournalClub == null)
            {
                return (post.Images is not { Count: > 0 }) ? "Evidence-default" : CreatePostImageLink(post.Images.First().Filename, post.PostId);
            }

            return GetJournalCoverUrl(post);
        }

        public static string GetJournalCoverUrl(this PostItem post)
        {
            // A null post, a missing club or an empty cover URL all give "case-default"; otherwise
            // the URL is appended to the bucket base.
            if (!string.IsNullOrEmpty(post?.JournalClub?.JournalCoverUrl))
            {
                return CreateImageLinkToCover(post.JournalClub.JournalCoverUrl);
            }

            return "case-default";
        }

        private static string CreateImageLinkToCover(string fileName)
        {
            return string.IsNullOrEmpty(fileName) ? "case-default" : AppConfig.AmazonBucketURL + fileName;
        }

        private static string CreatePostImageLink(string fileName, int postId)
        {
            // For example, postId 7 and file "a b.png" give the bucket base followed by
            // "post/7/a%20b.png"; only the file name is escaped.
            return $"{AppConfig.AmazonBucketURL}post/{postId}/{Uri.EscapeUriString(fileName)}";
        }

        public static bool HasFreePdf(this PostItem post)
        {
            return !string.IsNullOrEmpty(post.FreePdfLink);
        }
    }
}
