/*
 * Builds the QBank home menu as a flat list of localized entries, each bound to a navigation
 * action. LoadMenu creates a fresh tree for the first load, while UpdateMenu rebuilds the children
 * of the existing Menu in place. Both go through BuildNodes and GetItems, so the two paths produce
 * the same entries. An Active Test entry is put first only while the session holds an active test.
 */
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.CrossCutting.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Menus;

namespace Nornetix.Core.Presentation.QBank
{
	public class QBankHomeViewModel : MenuViewModel, IScreen, ITitleProvider
	{
		private readonly INavigationService navigation;

		/// <summary>
		/// Localized once, when the instance is created.
		/// </summary>
		public string Title { get; } = Localizer.Localize("QBank");

		public QBankHomeViewModel(INavigationService navigation)
		{
			this.navigation = navigation;
		}

		protected override Task<Tree> LoadMenu(CancellationToken ct)
		{
			var result = new Tree();
			result.Children.AddRange(BuildNodes());
			return Task.FromResult(result);
		}


		protected override bool UpdateMenu()
		{
			// Clearing first keeps repeated refreshes from stacking duplicate entries.
			Menu.Children.Clear();
			Menu.Children.AddRange(BuildNodes());
			return true;
		}

		private IEnumerable<Node> BuildNodes()
		{
			return GetItems().Select(x => x.AsNode());
		}

		private List<ListItem> GetItems()
		{
			var items = new List<ListItem>
			{
				new ListItem(Localizer.Localize("Create_Personal_Test"), navigation.ShowCreatePersonalTestQuestionsFilter),
				new ListItem(Localizer.Localize("TestMaster"), navigation.ShowQbankPersonalTestmaster),
				new ListItem(Localizer.Localize("Enter_Test_Code"), navigation.ShowQbankEnterTestCode),
			};
			// With an active test the menu has four entries, Active Test at index 0; otherwise it
			// has three.
			if (Session.ActiveTest != null)
			{
				items.Insert(0, new ListItem(Localizer.Localize("Active_Test"), navigation.ShowActiveTest));
			}

			return items;
		}

		public Screen GetScreenInfo()
		{
			return new Screen { Name = Infrastructure.Resources.Analytics.QBankHome };
		}
	}
}
