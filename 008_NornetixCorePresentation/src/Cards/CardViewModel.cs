/*
 * Screen that shows a single card: it creates a card object bound to its own lifecycle, gives it
 * an identity from the navigation link and the current tenant, and starts loading it when the
 * screen starts.
 */
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Cards;

public class CardViewModel : ViewModel, IHasInitializer<ObjectLink>, IScreen, ITrackable, ITitleProvider
{
	public string Title { get; private set; }

	public CardObject Flashcard { get; }

	public CardViewModel()
	{
		Flashcard = ObjectFactory.Instance.Get<CardObject>();
		Flashcard.SetLifecycle(Lifecyle);
	}

	public void Initialize(ObjectLink parameters)
	{
		// Falls back to "Card " plus the id when the link has no title, so id "42" gives "Card
		// 42".
		Title = parameters.Title ?? ("Card " + parameters.Id);
		string tenant = Nornetix.Core.BusinessLogic.Tenant.Current.Id;
		// int.Parse throws unless the link id is an integer string.
		int cardId = int.Parse(parameters.Id);
		Flashcard.Identity = new CardIdentity
		{
			Tenant = tenant,
			CardId = cardId
		};
	}

	public void Initialize(object parameters)
	{
		Initialize((ObjectLink)parameters);
	}

	protected override void OnStart()
	{
		Flashcard.Load.ExecuteIfNotRunning();
	}

	public Screen GetScreenInfo()
	{
		return new Screen
		{
			Name = Nornetix.Core.Infrastructure.Resources.Analytics.Card
		};
	}
}
