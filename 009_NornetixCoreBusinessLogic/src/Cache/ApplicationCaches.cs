/*
 * Central names and key builders for the application cache. Names holds the stored key strings,
 * and Keys combines them with a usage scope and an optional site id into CacheKey values for the
 * cache manager. The usage chosen here decides whether RepositoryCacheManager prefixes the key
 * with the signed-in user's id.
 */
namespace Nornetix.Core.BusinessLogic.Cache;

public static class ApplicationCaches
{
    public static class Names
    {
        public static readonly string TechniqueGuideMapFile = "Bullets.TechniqueGuide.map";

        public static readonly string TopicMapFile = "Bullets.Topic.map";

        public static readonly string OfflineTopicMapFile = "Bullets.OfflineTopic.map";

        public static readonly string OfflineTopicFullMapFile = "Bullets.OfflineTopic.full.map";

        /// <summary>
        /// This is a format string whose {0} is replaced by the user id in GetAccountFile, so user
        /// 42 gets "Bullets.account.42".
        /// </summary>
        public static readonly string AccountFile = "Bullets.account.{0}";

        public static readonly string PassGroupsFile = "Bullets.passgroups";
    }

    public static class Keys
    {
        
        public static CacheKey GetTechniqueGuideMapFile(string siteId)
        {
            return new CacheKey(Usage.CurrentUser, siteId, ApplicationCaches.Names.TechniqueGuideMapFile);
        }

        public static CacheKey GetTopicMapFile(string siteId)
        {
            return new CacheKey(Usage.CurrentUser, siteId, ApplicationCaches.Names.TopicMapFile);
        }

        public static CacheKey GetOfflineTopicMapFile(string siteId)
        {
            return new CacheKey(Usage.Global, siteId, ApplicationCaches.Names.OfflineTopicMapFile);
        }

        public static CacheKey GetOfflineTopicFullMapFile(string siteId)
        {
            return new CacheKey(Usage.Global, siteId, ApplicationCaches.Names.OfflineTopicFullMapFile);
        }

        public static CacheKey GetAccountFile(string userId)
        {
            // No site id is given, so one account entry serves every site for that user;
            // RepositoryCacheManager writes "g" in place of the null site.
            return new CacheKey(Usage.CurrentUser, null, string.Format(ApplicationCaches.Names.AccountFile, userId));
        }

        public static CacheKey GetPassGroupsFile()
        {
            // With no current site, SiteId is null, and the manager falls back to "g" for that
            // part of the key.
            return new CacheKey(Usage.CurrentUser, App.Session.Site?.SiteId, ApplicationCaches.Names.PassGroupsFile);
        }

        public static CacheKey GetAllUserCache()
        {
            // Wildcards in both the site and key parts produce a pattern like "42-*-*" for user 42
            // in RepositoryCacheManager, which is used to clear every entry of that user.
            return new CacheKey(Usage.CurrentUser, "*", "*");
        }

        public static CacheKey GetAllUserSiteCache()
        {
            return new CacheKey(Usage.CurrentUser, App.Session.Site?.SiteId, "*");
        }
    }
}
