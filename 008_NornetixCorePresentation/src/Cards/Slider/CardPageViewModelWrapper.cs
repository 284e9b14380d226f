/*
 * View model that only carries another view model as its page content.
 */
using Nornetix.Core.Presentation.SmartLearning;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cards.Slider;

public class CardPageViewModelWrapper : ViewModel
{
    public ViewModel CardPageModel { get; set; }
}
