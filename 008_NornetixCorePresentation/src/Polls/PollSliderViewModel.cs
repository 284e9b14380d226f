/*
 * Shows a set of polls as swipeable slides that open at a chosen poll. Initialize copies the title
 * and subtitle, hands the poll ids to the slide collection, selects the starting index and applies
 * a navigation bar colour when the given string parses as an HTML colour. Screen tracking is built
 * over the slide collection.
 */
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Colors;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Polls;

public class PollSliderViewModel() :
    ViewModel,
    IHasInitializer<PollSliderViewModel.Params>,
    INavigationBarStyleProvider,
    ICompositeTitleProvider,
    ICompositeTrackable
{
    public string Title { get; private set; }

    public string Subtitle { get; private set; }

    public PollCollectionViewModel Slides { get; } = new();

    public NavigationBarStyle NavigationBarStyle { get; } = NavigationBarStyle.Default();

    public void Initialize(Params parameters)
    {
        Title = parameters.Title;
        
        Subtitle = parameters.Subtitle;
        
        Slides.SetPolls(parameters.Polls);
        
        // IndexOf yields -1 when StartWithPollId is not among Polls, and that -1 is assigned as
        // is.
        Slides.Current.Value = parameters.Polls.IndexOf(parameters.StartWithPollId);

        // A missing or unparsable colour leaves the default style's colour in place.
        if (Color.TryParseHtmlColorString(parameters.NavigationBarColor, out var color))
            NavigationBarStyle.Color = color;
    }

    /// <summary>
    /// Untyped entry point; any argument that is not a Params throws InvalidCastException.
    /// </summary>
    public void Initialize(object parameters) => Initialize((Params)parameters);
    
    public IScreenTracker CreateTracker(ITracker tracker) => new PollCollectionViewModelTracker(Slides, tracker);

    public class Params
    {
        public string Title { get; set; }
        
        public string Subtitle { get; set; }
        
        public required IList<string> Polls { get; init; }

        public string StartWithPollId { get; init; }

        public string NavigationBarColor { get; init; }
    }
}
