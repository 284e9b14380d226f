/*
 * Shows the cards start menu: a root node with three entries, Create Card Deck, DeckMaster and
 * Enter Deck Code. Choosing an entry pushes its screen through the navigation service.
 */
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cards.DeckMaster;
using Nornetix.Core.Presentation.Menus;
using Nornetix.CrossCutting.Data;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.Cards;

public class CardsHomeViewModel : MenuViewModel, IScreen, ITrackable, ITitleProvider
{
    private INavigationService _navigation;

    public CardsHomeViewModel(INavigationService navigation)
    {
        _navigation = navigation;
    }

    public string Title => "Cards";
    public Screen GetScreenInfo()
    {
        return new Screen
        {
            Name = AnalyticsResources.CardsHome
        };
    }

    /// <summary>
    /// The entries are added to the root in the order written here. Nothing is fetched, so the tree
    /// is returned as an already completed task.
    /// </summary>
    protected override Task<Tree> LoadMenu(CancellationToken ct)
    {
        Tree root = new();
        root.Children.Add(new ListItem("Create Card Deck", () =>
        {
            _navigation.Push<CardsFilterViewModel>();
        }).AsNode());
        root.Children.Add(new ListItem("DeckMaster", () =>
        {
            _navigation.Push<DeckMasterViewModel>();
        }).AsNode());
        root.Children.Add(new ListItem("Enter Deck Code", () =>
        {
            _navigation.Push<EnterDeckCodeViewModel>();
        }).AsNode());
        return Task.FromResult(root);
    }
}
