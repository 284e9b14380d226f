/*
 * One slide in the card slider: it holds the card, its position and a page-jump command set by the
 * slide source, and starts loading the card when the page starts.
 */
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using System;
using Nornetix.Core.Infrastructure.Resources;
using Microsoft.Toolkit.Mvvm.Input;

namespace Nornetix.Core.Presentation.Cards.Slider;

public class CardPageViewModel : ViewModel, IScreen, ITrackable
{
	private CardObject flashcard;

	public CardObject Flashcard
	{
		get
		{
			return flashcard;
		}
		internal set
		{
			flashcard = value;
			// Binds each assigned card to this page's lifecycle.
			flashcard.SetLifecycle(Lifecyle);
		}
	}

	public bool ShowHints { get; internal set; }

	public (int Index, int TotalCount) Position { get; internal set; }

	public IRelayCommand<int> GoToPage { get; internal set; }

	protected override void OnStart()
	{
		// Null-conditional because the card is assigned after construction and may not be set yet.
		Flashcard?.Load.ExecuteIfNotRunning();
	}

	public Screen GetScreenInfo()
	{
		return new Screen
		{
			Name = Nornetix.Core.Infrastructure.Resources.Analytics.CardsSliderCard
		};
	}
}
