/*
 * Static factory methods that turn view models and links into analytics Screen objects. Each
 * screen gets a fixed localized name and, where the model carries identifiers, a dimension
 * dictionary of item, topic or question ids. The question and topic builders return null for a
 * null model. Builders that ignore their model always return a name-only screen. Every signature
 * taking a model fits Func<T, Screen>, the shape CompositeResolver.Register<T> accepts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Infrastructure.Analytics;
using Resources = Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Evidence;
using Nornetix.Core.Presentation.Polls;
using Nornetix.Core.Presentation.QBank.Questions;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.Core.Presentation.Topics;

namespace Nornetix.Core.Presentation.Analytics
{
    public static class ScreenBuilder
    {
        /// <summary>
        /// Creates a generic screen with the given name.
        /// </summary>
        /// <param name="name"> Screen name </param>
        /// <returns> The screen with given name. </returns>
        public static Screen Screen(string name)
        {
            return new Screen { Name = name };
        }

        /// <summary>
        /// target must be non-null; its id and the string form of its Type fill the two dimensions.
        /// </summary>
        public static Screen Comments(ContentLink target)
        {
            return new Screen
            {
                Name = Resources.Analytics.Comments,
                Dimensions = new Dictionary<Dimension, string>
                {
                    [Dimension.ItemId] = target.Id,
                    [Dimension.ItemType] = target.Type.ToString()
                }
            };
        }

        public static Screen StandaloneQuestion(StandaloneQuestionViewModel model)
        {
            if (model == null) {
                return null;
            }

            // A missing identifier is still reported, as the literal "n/a", so the Question
            // dimension is always present. The invariant culture keeps the formatted id
            // independent of the device locale.
            int? id = model.QuestionIdentifier;
            
            return new Screen
            {
                Name = Resources.Analytics.Question,
                Dimensions = new Dictionary<Dimension, string>
                {
                    [Dimension.Question] = id is not null
                        ? id.Value.ToString(CultureInfo.InvariantCulture)
                        : "n/a"
                }
            };
        }

        public static Screen TestQuestion(TestQuestionViewModel model)
        {
            if (model == null) {
                return null;
            }

            // The null-conditional means a model without a Question yields "n/a" instead of
            // throwing.
            int? id = model.Question?.Identifier;
            
            return new Screen
            {
                Name = Resources.Analytics.QBankTestQuestionScreen,
                Dimensions = new Dictionary<Dimension, string>
                {
                    [Dimension.Question] = id is not null
                        ? id.Value.ToString(CultureInfo.InvariantCulture)
                        : "n/a"
                }
            };
        }

        public static Screen TopicQuestion(TopicLinkedQuestionViewModel model)
        {
            if (model == null)
                return null;

            // model.Topic must be non-null here, or building the dictionary throws.
            return new Screen
            {
                Name = Resources.Analytics.TopicsQuestionScreen,
                Dimensions = new Dictionary<Dimension, string>
                {
                    [Dimension.Topic] = model.Topic.Id,
                    [Dimension.Question] = model.Identifier.ToString(CultureInfo.InvariantCulture)
                }
            };
        }

        public static Screen InlineQuestion(QuestionPage model)
        {
            if (model == null)
                return null;

            // The question dimension uses the link id string as is; model.Link must be non-null.
            return new Screen
            {
                Name = Resources.Analytics.InlineQuestion,
                Dimensions = new Dictionary<Dimension, string>
                {
                    [Dimension.Question] = model.Link.Id
                }
            };
        }

        public static Screen Topic(TopicViewModel model)
        {
            if (model == null)
                return null;

            // Only the topic id is recorded; TopicLink must be non-null.
            return new Screen
            {
                Name = Resources.Analytics.TopicsTopicScreen,
                Dimensions = new Dictionary<Dimension, string>
                {
                    [Dimension.Topic] = model.TopicLink.Id,
                }
            };
        }

        /// <summary>
        /// The model is unused, so these name-only builders return a screen even for a null model.
        /// </summary>
        public static Screen CasesDashboard(CaseDashboardViewModel model)
        {
            return new Screen() { Name = Resources.Analytics.CasesDashboard };
        }

        public static Screen Case(CaseViewModel model)
        {
            return new Screen() { Name = Resources.Analytics.Case };
        }

        public static Screen CaseMediaItem(CaseViewModel model)
        {
            return new Screen() { Name = Resources.Analytics.CaseMediaItem };
        }

        public static Screen EvidenceDashboard(DashboardViewModel model)
        {
            return new Screen() { Name = Resources.Analytics.EvidenceDashboard };
        }
        
        public static Screen Poll(PollViewModel model)
        {
            return new Screen() { Name = Resources.Analytics.Poll };
        }
        
        public static Screen PollOption(PollOptionViewModel model)
        {
            return new Screen() { Name = Resources.Analytics.PollOption };
        }

        /// <summary>
        /// Same pattern: a fixed name, no dimensions set, and the model ignored.
        /// </summary>
        public static Screen ContentEvidence(RelatedEvidenceViewModel model)
        {
            return new Screen() { Name = Resources.Analytics.ContentRelatedEvidence };
        }
    }
}
