/*
 * Holds integer codes 1 to 5 for the rigor kinds and the titles of the learning-goals steps; each
 * title property calls Localizer on every read instead of storing the text.
 */
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.Core.Presentation.LearningGoals;

public static class LearningGoalsHelper
{
    public const int RigorItem = 1;
    public const int RigorHeader = 2;
    public const int RigorSection = 3;
    public const int RigorTotal = 4;
    public const int RigorTotalDays = 5;

    public static string CurrentFocusTitle => Localizer.Localize("SelectPlan");
    public static string RigorTitle => Localizer.Localize("CustomizeRigor");
    public static string OrderTitle => Localizer.Localize("ModifyOrder");
    public static string ReinforcementTitle => Localizer.Localize("SetReinforcement");
}
