/*
 * Opens the screen for a keyword search hit by matching its Type string and calling the matching
 * navigation method with an ObjectLink built from the hit. Matching is exact and case-sensitive.
 * An unknown type, or EventsConnection, does nothing.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Searching;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Helpers
{
    public static class NavigationHelper
    {
        public static void ShowSearchItem(KeywordSearchHit searchHit, INavigationService navigation)
        {
            switch (searchHit.Type)
            {
                case "Topic":
                    navigation.ShowTopic(new ObjectLink(searchHit.Id, searchHit.Title));
                    break;

                case "Case":
                    // Cases use Key as the link id and "C" plus the hit's Id as the title, e.g.
                    // "C42".
                    navigation.ShowCase(new ObjectLink(searchHit.Key, "C" + searchHit.Id));
                    break;

                case "Question":
                    // Question titles follow the same "QID id: title" form as
                    // QuestionListItem.GetObjectLink.
                    navigation.ShowQuestion(new ObjectLink(searchHit.Id, "QID " + searchHit.Id + ": " + searchHit.Title));
                    break;
                
                case "Event":
                    // Events take their id and short name from the nested EventHit, not from the
                    // hit itself.
                    navigation.ShowEvent(new ObjectLink(searchHit.EventHit.Id, searchHit.EventHit.ShortName));
                    break;
                
                case "EventsConnection":
                    break;
                
                case "Post":
                    navigation.ShowArticle(new ObjectLink(searchHit.Id, searchHit.Title));
                    break;
                
                case "Podcast":
                    navigation.ShowPodcast(new ObjectLink(searchHit.Id, searchHit.Title));
                    break;
                
                case "Video":
                    navigation.ShowVideo(new ObjectLink(searchHit.Id, searchHit.Title));
                    break;
                
                // Matched as the whole string, so it never falls into the "Topic" case.
                case "Topic.TechniqueGuide":
                    navigation.ShowTechniqueGuide(new ObjectLink(searchHit.Id, searchHit.Title));
                    break;
                
                case "User":
                    navigation.ShowProfileInfo(new ObjectLink(searchHit.Id, searchHit.Title));
                    break;
            }
        }
    }
}
