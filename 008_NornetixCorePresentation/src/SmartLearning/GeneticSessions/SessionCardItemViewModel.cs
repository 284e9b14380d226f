/*
 * Hosts one flashcard inside a learning session, binding the card to this view model's lifecycle
 * and loading it when the view starts.
 */
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.BusinessLogic;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.SmartLearning.GeneticSessions;

public class SessionCardItemViewModel : ViewModel, ITrackable
{
    private CardObject? flashcard;

    public CardObject? Flashcard
    {
        get => flashcard;
        init
        {
            flashcard = value;
            // The card is bound to Lifecyle only through this init accessor, so it must be
            // assigned in an object initializer.
            flashcard.SetLifecycle(Lifecyle);
        }
    }

    public Screen GetScreenInfo() =>
        new(AnalyticsResources.SymeraSessionFlashCard);

    protected override void OnStart()
    {
        // Nothing is loaded when no card was assigned.
        Flashcard?.Load.ExecuteIfNotRunning(false);
    }
}
