/*
 * Extension methods on INavigationService that turn app destinations into a view model type plus
 * the parameters it expects, so callers never build those parameters themselves. Three navigation
 * verbs are used: Set for section roots such as specialty lists and homes, Push for detail
 * screens, and Navigate where the caller may pass NavOptions, with AnimatedSet or AnimatedPush as
 * the default when none is given. Many overloads convert a domain object (user info, evidence
 * item, article list item, sponsor, message) into an ObjectLink or Params and delegate to a
 * canonical method. ShowItem dispatches a ContentId by item type to those same methods. A few
 * methods read or reset App.Session state before navigating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.BusinessLogic.QBank.Lookup;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Evidence;
using Nornetix.Core.Presentation.Groups;
using Nornetix.Core.Presentation.QBank.Questions;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.Core.Presentation.Settings;
using Nornetix.Core.Presentation.Skills.Evaluation;
using Nornetix.Core.Presentation.Topics;

namespace Nornetix.Core.Presentation
{
    public static class NavigationExtensions
    {
        public static void ShowSelectSite(this INavigationService navigation, NavOptions options)
        {
            navigation.Navigate<SelectSiteViewModel>(options);
        }

        public static void ShowSelectSiteDialog(this INavigationService navigation)
        {
            navigation.Present<SelectSiteDialogModel>();
        }

        /// <summary>
        /// Opens the activity feed restricted to the configured activity and post types, with
        /// ChunkSize fixed at 10. With no options it replaces the stack through an animated Set;
        /// the landing page resolver passes its own non-animated launch Set options instead.
        /// </summary>
        public static void ShowHomeDashboard(this INavigationService navigation, NavOptions options = null)
        {
            var p = new Activity.ActivityViewModel.Params
            {
                Include = BusinessLogic.App.Configuration.SupportedActivityTypes,
                PostTypes = BusinessLogic.App.Configuration.SupportedPostTypes,
                ChunkSize = 10,
            };
            navigation.Navigate<Activity.ActivityViewModel>(p, options ?? NavOptions.AnimatedSet());
        }

        /// <summary>
        /// Only the user's Id is carried over, so the profile screen receives a link without a
        /// title; user must be non-null.
        /// </summary>
        public static void ShowProfileInfo(this INavigationService navigation, Data.Users.UserInfo user)
        {
            navigation.ShowProfileInfo(new ObjectLink(user.Id));
        }

        public static void ShowProfileInfo(this INavigationService navigation, ObjectLink link)
        {
            navigation.Push<ProfileInfo.ProfileInfoViewModel>(link);
        }

        /// <summary>
        /// The editor always receives a two-element array: index 0 is the technique and index 1 is
        /// the existing case log, or null for a new entry. For example ("t1", null) pushes [link
        /// t1, null], keeping the case log slot in a fixed position.
        /// </summary>
        public static void ShowEditCaseForm(this INavigationService navigation, string techniqueId, string caseLogId)
        {
            var parms = new[]
            {
                new ObjectLink {Id = techniqueId},
                caseLogId == null ? null : new ObjectLink { Id = caseLogId },
            };
            navigation.Push<CaseLogs.CaseLogEditorViewModel>(parms);
        }

        public static void ShowHighYieldTopics(this INavigationService navigation, ObjectLink specialty)
        {
            navigation.Push<Topics.HighYieldTopicsViewModel>(specialty);
        }

        /// <summary>
        /// Specialty pickers are shown with Set, which makes them the root of their section rather
        /// than stacking them on the current screen.
        /// </summary>
        public static void CaseSpecialitiesList(this INavigationService navigation)
        {
            navigation.Set<Cases.SelectSpecialityViewModel>();
        }

        public static void CaseDashboard(this INavigationService navigation, ObjectLink speciality)
        {
            navigation.Push<Cases.CaseDashboardViewModel>(speciality);
        }

        public static void ShowCase(this INavigationService navigation, ObjectLink link)
        {
            navigation.Push<Cases.CaseViewModel>(link);
        }

        public static void ShowVideoSpecialitiesList(this INavigationService navigation)
        {
            navigation.Set<Videos.SelectSpecialityViewModel>();
        }

        public static void ShowVideoDashboard(this INavigationService navigation, ObjectLink speciality)
        {
            navigation.Push<Videos.VideoDashboardViewModel>(speciality);
        }

        public static void ShowVideo(this INavigationService navigation, ObjectLink link)
        {
            navigation.Push<Videos.VideoViewModel>(link);
        }

        public static void ShowPodcastSpecialtiesList(this INavigationService navigation)
        {
            navigation.Set<Podcasts.SelectSpecialtyViewModel>();
        }

        public static void ShowPodcastDashboard(this INavigationService navigation, ObjectLink specialty)
        {
            navigation.Push<Podcasts.PodcastDashboardViewModel>(specialty);
        }

        public static void ShowPodcast(this INavigationService navigation, ObjectLink podcast)
        {
            navigation.Push<Podcasts.PodcastViewModel>(podcast);
        }

        public static void ShowEvidenceSpecialitesList(this INavigationService navigation)
        {
            navigation.Set<Evidence.SelectSpecialityViewModel>();
        }

        /// <summary>
        /// The evidence dashboard takes parameters built by DashboardViewModel.Parameters, not the
        /// raw specialty link.
        /// </summary>
        public static void ShowEvidenceDashboard(this INavigationService navigation, ObjectLink speciality)
        {
            navigation.Push<Evidence.DashboardViewModel>(Evidence.DashboardViewModel.Parameters(speciality));
        }

        /// <summary>
        /// Canonical article entry point: the EvidenceItem and ArticleListItem overloads below
        /// funnel into it, and the optional messenger channel token is handed to Params.Create with
        /// the link.
        /// </summary>
        public static void ShowArticle(this INavigationService navigation, ObjectLink link, string messengerChannelToken = null)
        {
            navigation.Push<Articles.ArticleViewModel>(Articles.ArticleViewModel.Params.Create(link, messengerChannelToken));
        }

        /// <summary>
        /// Builds Params directly with only the link's Id and the note id, so the link's title and
        /// any messenger token are not passed on.
        /// </summary>
        public static void ShowArticleNote(this INavigationService navigation, ObjectLink link, int noteId)
        {
            navigation.Push<Articles.ArticleViewModel>(new Articles.ArticleViewModel.Params { Id = link.Id, NoteId = noteId });
        }

        /// <summary>
        /// The evidence item's Id is converted with ToString to fit ObjectLink.Id; no title is set.
        /// </summary>
        public static void ShowArticle(this INavigationService navigation, EvidenceItem item,
            string messengerChannelToken = null)
        {
            navigation.ShowArticle(new ObjectLink { Id = item.Id.ToString() }, messengerChannelToken);
        }

        /// <summary>
        /// Passes a null messenger token explicitly, matching the optional default of the canonical
        /// overload.
        /// </summary>
        public static void ShowArticle(this INavigationService navigation, ArticleListItem item)
        {
            navigation.ShowArticle(new ObjectLink { Id = item.Id }, null);
        }

        public static void ShowPubmedArticle(this INavigationService navigation, string pubmedId)
        {
            // The PubMed id is wrapped in the redirect view model's own Params rather than an
            // ObjectLink.
            navigation.Push<Articles.ArticleRedirectViewModel>(new Articles.ArticleRedirectViewModel.Params(pubmedId));
        }

        public static void TechniqueGuideSpecialitiesList(this INavigationService navigation)
        {
            navigation.Set<TechniqueGuide.SelectSpecialityViewModel>();
        }

        public static void TechniqueGuideSpecialityList(this INavigationService navigation, ObjectLink speciality)
        {
            navigation.Push<TechniqueGuide.SpecialtyTechniqueMapViewModel>(speciality);
        }

        public static void ShowQuestion(this INavigationService navigation, ObjectLink link)
        {
            // Question parameters come from StandaloneQuestionViewModel.GetParameters so that the
            // note variant below can start from the same object.
            navigation.Push<StandaloneQuestionViewModel>(StandaloneQuestionViewModel.GetParameters(link));
        }

        public static void ShowQuestionNote(this INavigationService navigation, ObjectLink link, int noteId)
        {
            // Starts from the same parameters as ShowQuestion and sets NoteId on the returned
            // object before pushing it.
            var parameters = StandaloneQuestionViewModel.GetParameters(link);
            parameters.NoteId = noteId;
            navigation.Push<StandaloneQuestionViewModel>(parameters);
        }

        public static void ShowCardsHome(this INavigationService navigation)
        {
            navigation.Set<Cards.CardsHomeViewModel>();
        }

        public static void ShowCard(this INavigationService navigation, ObjectLink link)
        {
            navigation.Push<Cards.CardViewModel>(link);
        }

        public static void ShowCard(this INavigationService navigation, string id)
        {
            // Builds a placeholder title from the id, so id "42" opens a card link titled "Card
            // 42".
            navigation.ShowCard(new ObjectLink(id, $"Card {id}"));
        }

        public static void ShowQBankHome(this INavigationService navigation)
        {
            navigation.Set<Presentation.QBank.QBankHomeViewModel>();
        }

        public static void ShowCreatePersonalTestQuestionsFilter(this INavigationService navigation)
        {
            // Resets the session's test creation config before the filter screen is pushed; the
            // reset must come first so the new screen is created after it.
            BusinessLogic.App.Session.TestCreationConfig.NewTest();
            navigation.Push<QBank.TestConstruction.QuestionFilterViewModel>(new QBank.TestConstruction.QuestionFilterViewModel.Params
            {
                Purpose = Data.Qbank.Construction.TestPurpose.Personal
            });
        }

        /// <summary>
        /// The chosen filter and question count are packed by
        /// CreatePersonalTestViewModel.Parameters.
        /// </summary>
        public static void ShowCreatePersonalTestProperties(this INavigationService navigation, QuestionsFilter filter, int count)
        {
            navigation.Push<QBank.TestConstruction.CreatePersonalTestViewModel>(QBank.TestConstruction.CreatePersonalTestViewModel.Parameters(filter, count));
        }

        public static void ShowQbankEnterTestCode(this INavigationService navigation)
        {
            // Delegates with an empty string, not null, as the test code.
            navigation.ShowQbankEnterTestCode(string.Empty);
        }

        public static void ShowQbankEnterTestCode(this INavigationService navigation, string testCode)
        {
            navigation.Push<QBank.TestExecution.TestStartupViewModel>(new QBank.TestExecution.TestStartupViewModel.Params
            {
                TestCode = testCode,
            });
        }

        public static void ShowQbankPersonalTestmaster(this INavigationService navigation)
        {
            navigation.Push<Presentation.TestMaster.PersonalTestMasterViewModel>();
        }

        /// <summary>
        /// Opens a group's home as an animated Set unless options are given.
        /// </summary>
        public static void ShowGroupHome(this INavigationService navigation, ObjectLink group, NavOptions options = null)
        {
            var p = new GroupHomeViewModel.Params
            {
                Group = group,
                SupportedItems = BusinessLogic.App.Configuration.SupportedGroupResources?.ToList(),
            };
            navigation.Navigate<Groups.GroupHomeViewModel>(p, options ?? NavOptions.AnimatedSet());
        }

        /// <summary>
        /// Unlike the group home, the to-do list defaults to an animated Push, so it stacks above
        /// the current screen.
        /// </summary>
        public static void ShowGroupMemberTodoList(this INavigationService navigation, ObjectLink group, NavOptions options = null)
        {
            navigation.Navigate<TodoListExViewModel>(group, options ?? NavOptions.AnimatedPush());
        }

        public static void ShowGroupMemberTestmaster(this INavigationService navigation, ObjectLink group)
        {
            navigation.Push<TestMaster.GroupTestMasterViewModel>(group);
        }

        public static void ShowGroupCases(this INavigationService navigation, ObjectLink group)
        {
            navigation.Push<Groups.GroupCasesViewModel>(group);
        }

        public static void ShowGroupVideos(this INavigationService navigation, ObjectLink group)
        {
            navigation.Push<Groups.GroupVideosViewModel>(group);
        }

        public static void ShowEvalmaster(this INavigationService navigation, ObjectLink group)
        {
            navigation.Push<Evalmaster.Dashboard.ResidentDashboardViewModel>(group);
        }

        public static void ShowMonthlyEvaluation(this INavigationService navigation, string id)
        {
            navigation.Push<Evalmaster.EvaluationViewModel>(id);
        }

        public static void ShowSkillmasterSpecialitiesList(this INavigationService navigation, ObjectLink group)
        {
            navigation.Push<SkillMaster.SelectSpecialityViewModel>(group);
        }

        /// <summary>
        /// Lists every procedure of one specialty for the group; group must be non-null because its
        /// Id is read.
        /// </summary>
        public static void SkillmasterAllProceduresList(this INavigationService navigation, ObjectLink group, ObjectLink specialty)
        {
            var p = new SkillMaster.SpecialtySkillmasterViewModel.Params
            {
                GroupId = group.Id,
                Speciality = specialty,
                IsMilestione = false,
            };
            navigation.Push<SkillMaster.SpecialtySkillmasterViewModel>(p);
        }

        /// <summary>
        /// Milestone mode sends an empty ObjectLink as the specialty and sets IsMilestione to true,
        /// so the same view model is reused without a specialty.
        /// </summary>
        public static void SkillmasterMilestoneProceduresList(this INavigationService navigation, ObjectLink group, NavOptions options = null)
        {
            var p = new SkillMaster.SpecialtySkillmasterViewModel.Params
            {
                GroupId = group.Id,
                Speciality = new ObjectLink(),
                IsMilestione = true,
            };
            navigation.Navigate<SkillMaster.SpecialtySkillmasterViewModel>(p, options ?? NavOptions.AnimatedPush());
        }

        public static void ShowSkillTicket(this INavigationService navigation, string id)
        {
            navigation.Push<GradeSkillViewModel>(id);
        }

        public static void ShowStudyPlan(this INavigationService navigation, ObjectLink plan, int groupId)
        {
            // Both the plan link and the group id are packed into the view model's Parameters
            // object.
            navigation.Push<StudyPlans.StudyPlanHomeViewModel>(new StudyPlans.StudyPlanHomeViewModel.Parameters { Plan = plan, GroupId = groupId });
        }

        /// <summary>
        /// Parameters are packed by StudyPlanDaysViewModel.Parameters; null options fall back to an
        /// animated Set, replacing the stack.
        /// </summary>
        public static void ShowStudyPlanDay(this INavigationService navigation, ObjectLink plan, int dayIndex, int passGroupId, bool isCustomStudyPlan, NavOptions options)
        {
            navigation.Navigate<StudyPlans.StudyPlanDaysViewModel>(StudyPlans.StudyPlanDaysViewModel.Parameters(plan, dayIndex, passGroupId, isCustomStudyPlan), options ?? NavOptions.AnimatedSet());
        }

        /// <summary>
        /// A null Uri or one that renders as an empty string is ignored without navigating.
        /// </summary>
        public static void OpenUrl(this INavigationService navigation, Uri uri)
        {
            string url = uri?.ToString();
            if (!string.IsNullOrEmpty(url))
            {
                navigation.ShowUrl(url);
            }
        }

        /// <summary>
        /// A null topic is ignored without navigating; targetQuestion, when given, is passed
        /// through GetParameters with the topic.
        /// </summary>
        public static void ShowTopic(this INavigationService navigation, ObjectLink topic, int? targetQuestion = null)
        {
            if (topic != null)
            {
                var parms = TopicsBundleViewModel.GetParameters(topic, targetQuestion);
                navigation.Push<Topics.TopicsBundleViewModel>(parms);
            }
        }

        /// <summary>
        /// Opens the topic on a given tab by building Params directly instead of through
        /// GetParameters; a null topic is ignored.
        /// </summary>
        public static void ShowTopic(this INavigationService navigation, ObjectLink topic, TopicTab tab)
        {
            if (topic != null)
            {
                var parms = new Topics.TopicsBundleViewModel.Params { Topic = topic, Tab = tab };
                navigation.Push<Topics.TopicsBundleViewModel>(parms);
            }
        }
        /// <summary>
        /// Uses GetParameters with no target question, then sets NoteId on the returned object
        /// before pushing.
        /// </summary>
        public static void ShowTopicNote(this INavigationService navigation, ObjectLink topic, int noteId)
        {
            var parms = TopicsBundleViewModel.GetParameters(topic, null);
            parms.NoteId = noteId;
            navigation.Push<Topics.TopicsBundleViewModel>(parms);
        }

        public static void ShowKeywordSearchResult(this INavigationService navigation, string searchQuery)
        {
            navigation.Push<Search.KeywordSearch.KeywordSearchViewModel>(new Search.KeywordSearch.KeywordSearchViewModel.Params
            {
                SearchQuery = searchQuery,
            });
        }

        /// <summary>
        /// The sponsor is reduced to a link whose Title is its Name.
        /// </summary>
        public static void ShowSponsor(this INavigationService navigation, Data.Events.Sponsor sponsor)
        {
            navigation.Push<Sponsors.SponsorViewModel>(new ObjectLink { Id = sponsor.Id, Title = sponsor.Name });
        }
        /// <summary>
        /// Pushes a new link holding only the given link's Id and Title, not the instance passed
        /// in.
        /// </summary>
        public static void ShowSponsor(this INavigationService navigation, ObjectLink sponsor)
        {
            navigation.Push<Sponsors.SponsorViewModel>(new ObjectLink { Id = sponsor.Id, Title = sponsor.Title });
        }
        public static void ShowEvent(this INavigationService navigation, ObjectLink @event)
        {
            navigation.Push<Events.HomeViewModel>(@event);
        }

        public static void ShowNotifications(this INavigationService navigation)
        {
            navigation.Push<Notifications.NotificationsViewModel>();
        }

        public static void ShowNotificationsSettings(this INavigationService navigation)
        {
            navigation.Push<Notifications.NotificationsSettings.NotificationsSettingsViewModel>();
        }

        public static void ShowMessagesSubmenu(this INavigationService navigation)
        {
            navigation.Push<Messages.MessagesSubmenuViewModel>();
        }

        public static void ShowOfflineContentMenu(this INavigationService navigation)
        {
            navigation.Push<OfflineContent.OfflineContentMenuViewModel>();
        }

        public static void ShowMessages(this INavigationService navigation, BusinessLogic.Messages.Enums.MessageType messageType, string title)
        {
            navigation.Push<Messages.MessagesViewModel>(new Messages.MessagesViewModel.Params { MessageType = messageType, Title = title });
        }

        public static void ShowOfllineContentManager(this INavigationService navigation, BusinessLogic.OfflineContent.Enums.OfflineContentType contentType)
        {
            navigation.Push<OfflineContent.ManageOfflineTopicsViewModel>(new OfflineContent.ManageOfflineTopicsViewModel.Params { ContentType = contentType });
        }

        /// <summary>
        /// Thread root is OriginalMessageId when set, otherwise the message's own MessageId: a
        /// reply with OriginalMessageId "a" opens thread "a", a standalone message opens its own
        /// id. CreatedOn must have a value, since .Value on an empty nullable throws
        /// InvalidOperationException.
        /// </summary>
        public static void ShowMessage(this INavigationService navigation, Data.Messages.Message message)
        {
            navigation.Push<Messages.MessageViewModel>(new Messages.MessageViewModel.Params { OriginalMessageId = message.OriginalMessageId ?? message.MessageId, SelectedMessageTime = message.CreatedOn.Value });
        }

        public static void ShowTaggedContent(this INavigationService navigation)
        {
            navigation.Push<Content.TaggentContentSubmenuViewModel>();
        }

        public static void ShowTaggedItems(this INavigationService navigation, ItemType type, string title)
        {
            navigation.Push<Content.TaggentContentDashboardViewModel>(new Content.TaggentContentDashboardViewModel.Params { ItemType = type, Title = title });
        }

        public static void ShowNotesAndHighlights(this INavigationService navigation)
        {
            navigation.Push<Notes.NotesAndHighlightsViewModel>();
        }

        /// <summary>
        /// The id is pushed as a bare int rather than wrapped in an ObjectLink.
        /// </summary>
        public static void ShowSaeTracker(this INavigationService navigation, int id)
        {
            navigation.Push<Groups.CmeSaeTrackerViewModel>(id);
        }

        public static void ShowSaeSurvey(this INavigationService navigation, int surveyId)
        {
            navigation.Push<CmeSurveyViewModel>(surveyId);
        }

        /// <summary>
        /// Called without an argument, the tracker receives id 0.
        /// </summary>
        public static void ShowPocl(this INavigationService navigation, int id = 0)
        {
            navigation.Push<PoclTrackerViewModel>(id);
        }

        /// <summary>
        /// Completed and active exams share CmeMyExamsViewModel and differ only in the Active flag,
        /// false here and true in ShowSae.
        /// </summary>
        public static void ShowCompletedSae(this INavigationService navigation, string title)
        {
            navigation.Push<Groups.CmeMyExamsViewModel>(new Groups.CmeMyExamsViewModel.Params { Title = title, Active = false });
        }

        public static void ShowSae(this INavigationService navigation, string title)
        {
            navigation.Push<Groups.CmeMyExamsViewModel>(new Groups.CmeMyExamsViewModel.Params { Title = title, Active = true });
        }

        /// <summary>
        /// Does nothing when the session has no active test; the pushed key comes from
        /// GetActiveTestKey rather than a test code.
        /// </summary>
        public static void ShowActiveTest(this INavigationService navigation)
        {
            if (BusinessLogic.App.Session.ActiveTest is { } p)
            {
                navigation.Push<TestRunViewModel>(TestRunViewModel.GetActiveTestKey());
            }
        }

        /// <summary>
        /// Reuses the test run screen for review, keyed by GetTestKey for the given test code.
        /// </summary>
        public static void ShowTestReview(this INavigationService navigation, string testcode)
        {
            navigation.Push<TestRunViewModel>(TestRunViewModel.GetTestKey(testcode));
        }

        /// <summary>
        /// groupId and skillId are optional and stay null when not supplied.
        /// </summary>
        public static void ShowTechniqueGuide(this INavigationService navigation, ObjectLink link, int? groupId = null, string skillId = null)
        {
            var p = new TechniqueGuide.TechniqueGuideViewModel.Params
            {
                Link = link,
                GroupId = groupId,
                SkillId = skillId,
            };
            navigation.Push<TechniqueGuide.TechniqueGuideViewModel>(p);
        }

        /// <summary>
        /// Routes a ContentId to the matching Show method, but only when AsComplexId returns
        /// non-null; item types without a case fall through and nothing happens.
        /// </summary>
        public static void ShowItem(this INavigationService navigation, ContentId id, string title = null)
        {
            if (id.AsComplexId() is { } complexId)
            {
                switch (id.ItemType)
                {
                    case ItemType.Topic:
                        // ShowTopic ignores a null topic, but the link built here is never null.
                        navigation.ShowTopic(new ObjectLink(id.ItemId, title));
                        return;
                    case ItemType.Question:
                        navigation.ShowQuestion(new ObjectLink(id.ItemId, title));
                        return;
                    case ItemType.Article:
                        navigation.ShowArticle(new ObjectLink(id.ItemId, title));
                        return;
                    case ItemType.Case:
                        navigation.ShowCase(new ObjectLink(id.ItemId, title));
                        return;
                    case ItemType.PracticeVideo:
                        navigation.ShowVideo(new ObjectLink(id.ItemId, title));
                        return;
                    case ItemType.TechniqueGuide:
                        // For technique guides the complex id carries two parts: part 0 becomes
                        // the technique id and part 1 the skill id, and the title argument is not
                        // used.
                        var techniquePart = complexId[0].ToString();
                        var skillIdPart = complexId[1].ToString();
                        navigation.ShowTechniqueGuide(new ObjectLink { Id = techniquePart }, null, skillIdPart);
                        return;
                    case ItemType.Technique:
                        navigation.ShowTechniqueGuide(new ObjectLink(id.ItemId, title));
                        return;
                    case ItemType.Card:
                        // Cards get a link without the title, unlike the other item types.
                        navigation.ShowCard(new ObjectLink(id.ItemId));
                        return;
                    case ItemType.Podcast:
                        navigation.ShowPodcast(new ObjectLink(id.ItemId, title));
                        return;
                }
            }
        }
        /// <summary>
        /// Authors are copied with ToList, so the sequence is enumerated once at call time and
        /// later changes to it are not seen by the screen.
        /// </summary>
        public static void ShowAuthorsList(this INavigationService navigation, ObjectLink selfLink, IEnumerable<Data.UserBrief> authors)
        {
            navigation.Push<Presentation.Common.AuthorsListViewModel>(new Common.AuthorsListViewModel.Params
            {
                ParentLink = selfLink,
                Users = authors.ToList(),
            });
        }

        /// <summary>
        /// Opens the same profile view model as ShowProfileInfo, using a link with only the Id.
        /// </summary>
        public static void ShowUser(this INavigationService navigation, string id)
        {
            navigation.Push<ProfileInfo.ProfileInfoViewModel>(new ObjectLink { Id = id });
        }
    }
}
