/*
 * Wizard step for ordering study plan items. Set takes a customization from the server, flattens
 * its nested sorting list into rows sorted by OrderNum, and replaces CurrentCustomization. Saving
 * writes the row positions back into OrderNum, sends the list, and only then tells the parent
 * wizard to move on. Resetting and switching the customization type both replace the rows with
 * what the server returns. Initialize must supply the parent before Next runs, and Set must run
 * before CustomizeBy, which reads Customization.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsService.Interface;
using Nornetix.Core.Data.LearningGoals;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.ListOfSteps;

namespace Nornetix.Core.Presentation.LearningGoals;

/// <summary>
/// Wizard step where the learner puts the study plan's customization items (by specialty or by
/// weekly focus) in order.
/// </summary>
public class LearningGoalsOrderViewModel : ReactiveViewModel, IStepItemViewModel,
    IHasInitializer<LearningGoalsViewModel>, IHasInitializer
{
    /// <summary>
    /// These are the CustomizationType values this step switches between. Any value other than
    /// WeeklyFocusType counts as the other kind, both for the button title and for the toggle.
    /// </summary>
    private const int WeeklyFocusType = 2;
    private const int SpecialtyType = 1;

    private readonly BehaviorSubject<bool> isCompleted = new BehaviorSubject<bool>(false);
    private readonly ILearningGoalsService learningGoalsService;
    private CustomizationInfo customization;
    private ObservableCollection<OrderItem> currentCustomization = new ObservableCollection<OrderItem>();
    private bool isBusy;
    private LearningGoalsViewModel parent;

    public LearningGoalsOrderViewModel(ILearningGoalsService learningGoalsService)
    {
        this.learningGoalsService = learningGoalsService;

        Next = new AsyncOperation(ProcessNext);
        SaveAndContinueButton = new TextButtonViewModel
            {Title = Localizer.Localize("SaveAndContinue"), Operation = Next};

        SetToDefault = new AsyncOperation(ExecuteSetToDefault);
        SetToDefaultButton = new TextButtonViewModel
            {Title = Localizer.Localize("ResetToDefaultOrder"), Operation = SetToDefault};

        CustomizeBy = new AsyncOperation(ExecuteCustomizeBy);
        // The title is left empty here and filled in by Set, because it depends on the current
        // type.
        CustomizeByButton = new TextButtonViewModel {Operation = CustomizeBy};
    }

    public IStepDescription Description { get; } =
        new LearningGoalsStepDescription(LearningGoalsHelper.OrderTitle);

    public ISubject<bool> ForceEnabledForNavigation { get; } = new BehaviorSubject<bool>(false);

    public ISubject<bool> IsCompleted => isCompleted;

    public IAsyncOperation Next { get; }

    public IAsyncOperation SetToDefault { get; }

    public IAsyncOperation CustomizeBy { get; }

    public TextButtonViewModel SaveAndContinueButton { get; }
    public TextButtonViewModel SetToDefaultButton { get; }
    public TextButtonViewModel CustomizeByButton { get; }

    public bool IsBusy
    {
        get => isBusy;
        set => this.SetAndRaiseIfChanged(ref isBusy, value);
    }

    public CustomizationInfo Customization
    {
        get => customization;
        private set => this.SetAndRaiseIfChanged(ref customization, value);
    }

    /// <summary>
    /// A new collection for every customization the server sends, so the view rebuilds its table;
    /// the table moves rows inside this collection when the learner drags them.
    /// </summary>
    public ObservableCollection<OrderItem> CurrentCustomization
    {
        get => currentCustomization;
        private set => this.SetAndRaiseIfChanged(ref currentCustomization, value);
    }

    public void Initialize(LearningGoalsViewModel parent)
    {
        this.parent = parent;
    }

    public void Initialize(object parameters)
    {
        Initialize((LearningGoalsViewModel)parameters);
    }

    public void Set(CustomizationInfo data)
    {
        // Customization is set first, so a later CustomizeBy toggles from this type. With type 2
        // the button names Specialty; with 1 or any other value it names Weekly focus.
        Customization = data;

        // The button offers the other way of customizing.
        CustomizeByButton.Title = string.Format(Localizer.Localize("CUSTOMIZE BY {0}"),
            data.CustomizationType == WeeklyFocusType ? Localizer.Localize("Specialty") : "Weekly focus");

        // A null SortingList gives no rows. The three levels are flattened and sorted by OrderNum,
        // so [[[c:3]], [[a:1], [b:2]]] comes out a, b, c.
        var items = (data.SortingList ?? new List<List<List<StudyPlanCustomization>>>())
            .SelectMany(x => x)
            .SelectMany(x => x)
            .OrderBy(x => x.OrderNum)
            .Select(x => new OrderItem(x));

        CurrentCustomization = new ObservableCollection<OrderItem>(items);
    }

    /// <summary>
    /// Takes up the order the rows now have: each item's OrderNum becomes its position, from 1.
    /// </summary>
    public void ApplyReordering()
    {
        var position = 1;
        foreach (var item in CurrentCustomization)
        {
            // Rows hold the server's own objects, so OrderNum is rewritten in place. Three rows
            // get 1, 2 and 3, whatever numbers they had before.
            item.Customization.OrderNum = position++;
        }
    }

    private async Task ProcessNext(CancellationToken ct)
    {
        IsBusy = true;

        try
        {
            ApplyReordering();
            // The list is sent in row order with the fresh OrderNum values.
            await learningGoalsService.UpdateCustomizationAsync(
                CurrentCustomization.Select(x => x.Customization).ToList(), ct);
        }
        finally
        {
            IsBusy = false;
        }

        // The parent advances only when the update did not throw. An exception skips this line and
        // leaves the wizard on this step.
        parent.Next();
    }

    private async Task ExecuteSetToDefault(CancellationToken ct)
    {
        IsBusy = true;

        try
        {
            // The server's default order replaces the rows, which drops any reordering not yet
            // saved.
            Set(await learningGoalsService.ResetCustomizationToDefaultAsync(ct));
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async Task ExecuteCustomizeBy(CancellationToken ct)
    {
        IsBusy = true;

        try
        {
            // Toggles the type: 2 becomes 1, and 1 or any other value becomes 2.
            var newType = Customization.CustomizationType == WeeklyFocusType ? SpecialtyType : WeeklyFocusType;
            Set(await learningGoalsService.UpdateCustomizationTypeAsync(newType, ct));
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// One row of the order: a subspecialty or weekly focus of the plan with its counts.
    /// </summary>
    public class OrderItem
    {
        public OrderItem(StudyPlanCustomization customization)
        {
            Customization = customization;
        }

        public StudyPlanCustomization Customization { get; }

        public string Title => Customization.SubspecialtyName;

        public int TopicsCount => Customization.TopicsCount;

        public int DaysCount => Customization.DaysCount;
    }
}
