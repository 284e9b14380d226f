/*
 * Wraps one search hit for display, passing its fields through and turning its type into a
 * navigation call. GetOptions builds a menu whose Run delegates call back into Open and
 * TriggerSymeraAI on the same instance. Both of those use the navigation service the item was
 * built with.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.SmartLearning.GeneticSessions;

namespace Nornetix.Core.Presentation.Search
{
	public class SearchItem
	{
		#region Dependencies

		private readonly INavigationService navigation;

		#endregion

		public SearchItem(INavigationService navigation, SearchHit data)
		{
			this.navigation = navigation;
			this.data = data;
		}

		#region Properties

		private readonly SearchHit data;

		public SearchHit Data => data;

		public string Type => data.Type;

		public string Id => data.Id;

		public string Key => data.Key;

		public string Title => data.Title;

		public string Category => data.Category;

		public string IconUrl => data.IconUrl;

		/// <summary>
		/// HasOptions is the same value as ApplicableForSymeraAI, so only smart-learning topics get
		/// an option list.
		/// </summary>
		public bool HasOptions => ApplicableForSymeraAI;

		/// <summary>
		/// True only when Type is exactly "Topic" and the hit's "SmartLearning" property reads as
		/// true, so a "Topic.TechniqueGuide" hit never qualifies.
		/// </summary>
		public bool ApplicableForSymeraAI => data.Type == "Topic" && data.GetProperty<bool>("SmartLearning");

		#endregion

		public IList<Option> GetOptions()
		{
			// Returns null rather than an empty list, so callers must check for null before using
			// the result.
			if (!HasOptions)
				return null;

			// Open is always the first entry, and its lambda drops Open's bool result because Run
			// is an Action.
			var options = new List<Option>
			{
				new() { Id = Option.OpenId, Title = "Open", Run = () => Open() },
			};

			if (ApplicableForSymeraAI)
				options.Add(new() { Id = Option.SymeraId, Title = "Trigger Symera AI", Run = TriggerSymeraAI });

			return options;
		}

		/// <summary>
		/// Matches Type by exact, case-sensitive string comparison and returns false without
		/// navigating for any type not listed below.
		/// </summary>
		public bool Open()
		{
			switch (data.Type)
			{
				case "Topic":
					navigation.ShowTopic(new(data.Id, data.Title));
					break;
				case "Topic.TechniqueGuide":
					navigation.ShowTechniqueGuide(new(data.Id, data.Title));
					break;
				case "Case":
					// A case is linked by Key rather than Id, and its title is built from the Id,
					// so Id "42" shows as "C42".
					navigation.ShowCase(new(data.Key, $"C{data.Id}"));
					break;
				case "Post":
					navigation.ShowArticle(new ObjectLink(data.Id, data.Title), null);
					break;
				case "Question":
					// For example, Id "7" with Title "Anemia" becomes "QID 7: Anemia".
					navigation.ShowQuestion(new(data.Id, $"QID {data.Id}: {data.Title}"));
					break;
				case "Test":
					navigation.ShowQbankEnterTestCode(data.Id);
					break;
				case "User":
					navigation.ShowProfileInfo(new ObjectLink(data.Id, data.Title));
					break;
				case "Sponsor":
					navigation.ShowSponsor(new ObjectLink(data.Id, data.Title));
					break;
				default:
					return false;
			}
			return true;
		}

		public void TriggerSymeraAI()
		{
			if (!ApplicableForSymeraAI)
				return;

			// Guarded again because TriggerSymeraAI is public and can be called without going
			// through GetOptions.
			navigation.Present<TriggerTopicModal>(new ObjectLink(data.Id, data.Title));
		}

		public string GetPrefix()
		{
			return data.GetPrefix();
		}

		#region Others

		public class Option
		{
			/// <summary>
			/// These constants hold the same Id values GetOptions assigns, so callers can pick out
			/// an option without relying on its Title.
			/// </summary>
			public const string OpenId = "open";
			public const string SymeraId = "trigger_symera";

			public string Id { get; init; }

			public string Title { get; init; }

			public Action Run { get; init; }
		}

		#endregion
	}
}
