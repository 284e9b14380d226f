/*
 * Backs the rigor step of the learning goals flow. It holds a LearningScopeInfo, asks
 * ILearningGoalsService to recalculate it from the current importance and complexity settings, and
 * saves it before moving the parent LearningGoalsViewModel to its next step. Each recalculation
 * replaces the whole LearningScope but keeps the current IncludeProgressSettings. The Tree
 * property turns the scope into a flat list of typed nodes: a header, one content node per data
 * item with its filter choices, then totals, days and a filler. The nested filter and ContentInfo
 * classes are the payloads those nodes carry.
 */
using System.Collections.Generic;
using Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsService.Interface;
using System.Threading;
using System.Threading.Tasks;
using static Nornetix.Core.BusinessLogic.App;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic.LearningGoals.Models;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Data.LearningGoals;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.ListOfSteps;
using Nornetix.Core.Presentation.Search.KeywordSearch.Enums;
using Nornetix.CrossCutting.Data;

namespace Nornetix.Core.Presentation.LearningGoals;

public class LearningGoalsRigorViewModel : ReactiveViewModel, IStepItemViewModel,
    IHasInitializer<LearningGoalsViewModel>, IHasInitializer
{
    private readonly BehaviorSubject<bool> isCompleted = new BehaviorSubject<bool>(false);
    private bool isBusy;
    /// <summary>
    /// Set by Initialize; ProcessNext calls parent.Next() after saving, so it must be set before
    /// Next runs.
    /// </summary>
    private LearningGoalsViewModel parent;
    private LearningScopeInfo learningScope;

    private readonly ILearningGoalsService learningGoalsService;
    private readonly INavigationService navigation;

    public LearningGoalsRigorViewModel(ILearningGoalsService learningGoalsService, INavigationService navigation)
    {
        this.learningGoalsService = learningGoalsService;
        this.navigation = navigation;

        // Set to true only by ExecuteSetDefaultLearningScope; this class never clears it, though
        // the setter is public.
        HasBeenSetToDefault = false;

        Next = new AsyncOperation(ProcessNext);

        SaveAndContinueButton = new TextButtonViewModel
            {Title = Localizer.Localize("SaveAndContinue"), Operation = Next};

        // SetRecommendedRigor and RecommendedRigorButton share one AsyncOperation, which loads the
        // service's default scope.
        SetRecommendedRigor = new AsyncOperation(ExecuteSetDefaultLearningScope);

        RecommendedRigorButton = new TextButtonViewModel
            {Title = Localizer.Localize("RecommendedRigor"), Operation = SetRecommendedRigor};

        // A plain command, so the recalculation it starts runs fire-and-forget; see
        // ExecuteUpdateLearningScope.
        UpdateLearningScope = new RelayCommand(ExecuteUpdateLearningScope);
    }

    public IStepDescription Description { get; } = new LearningGoalsStepDescription(LearningGoalsHelper.RigorTitle);

    public ISubject<bool> ForceEnabledForNavigation { get; } = new BehaviorSubject<bool>(false);

    public IAsyncOperation Next { get; }
    public IAsyncOperation SetRecommendedRigor { get; }

    public ICommand UpdateLearningScope { get; set; }

    public ISubject<bool> IsCompleted => isCompleted;

    public bool HasBeenSetToDefault { get; set; }

    public void Initialize(LearningGoalsViewModel parent)
    {
        this.parent = parent;
    }

    public void Initialize(object parameters)
    {
        // Direct cast: an argument of another type throws InvalidCastException, while null passes
        // and leaves parent null.
        Initialize((LearningGoalsViewModel)parameters);
    }

    public LearningScopeInfo LearningScope
    {
        get => learningScope;
        set => this.SetAndRaiseIfChanged(ref learningScope, value);
    }

    /// <summary>
    /// Gets a value indicating whether this instance is busy.
    /// </summary>
    /// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
    public bool IsBusy
    {
        get => isBusy;
        set => this.SetAndRaiseIfChanged(ref isBusy, value);
    }

    public TextButtonViewModel SaveAndContinueButton { get; }
    public TextButtonViewModel RecommendedRigorButton { get; }

    /// <summary>
    /// Two calls run in order. The first recalculates the scope from the current filters and
    /// replaces LearningScope; the second saves that replaced scope, so what is stored matches the
    /// recalculated numbers. The recalculation ignores ct because UpdateLearningScopeAsync uses
    /// CancellationToken.None; only the save can be cancelled. A failure in either call clears
    /// IsBusy but skips parent.Next().
    /// </summary>
    private async Task ProcessNext(CancellationToken ct)
    {
        IsBusy = true;

        try
        {
            //Get the new information by passing back the modified ImportanceSettings and ComplexitySettings
            await UpdateLearningScopeAsync(new GetUpdatedLearningScopeRequest
            {
                ImportanceSettings = LearningScope.ImportanceSettings,
                ComplexitySettings = LearningScope.ComplexitySettings,
            });

            await SaveLearningScopeAsync(ct);
        }
        finally
        {
            IsBusy = false;
        }

        parent.Next();
    }

    private async Task ExecuteSetDefaultLearningScope(CancellationToken ct)
    {
        IsBusy = true;

        try
        {
            // If this call throws, both the flag and the scope stay as they were.
            var defaultLearningScope = await learningGoalsService.SetDefaultLearningScopeAsync(ct);

            // Set before the new scope is assigned, so anything reacting to the LearningScope
            // change already reads the flag as true.
            HasBeenSetToDefault = true;

            Set(defaultLearningScope);
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async Task SaveLearningScopeAsync(CancellationToken ct)
    {
        // Saves whatever LearningScope holds at call time.
        await learningGoalsService.SaveLearningScopeAsync(LearningScope, ct);
    }

    private void ExecuteUpdateLearningScope()
    {
        // The request reads LearningScope immediately, so the scope must not be null. IsBusy is
        // cleared on the UI thread when the recalculation finishes or fails, and failures go to
        // ExceptionHandler instead of escaping the command.
        IsBusy = true;

        //This is executed when the filter changes in the GUI
        UpdateLearningScopeAsync(new GetUpdatedLearningScopeRequest
            {
                ImportanceSettings = LearningScope.ImportanceSettings,
                ComplexitySettings = LearningScope.ComplexitySettings,
            })
            .ToObservable()
            .ObserveOn(Schedulers.UI)
            .Subscribe(_ =>
                {
                    IsBusy = false;
                },
                e =>
                {
                    IsBusy = false;
                    ExceptionHandler.Handle(e, false);
                });
    }

    private async Task UpdateLearningScopeAsync(GetUpdatedLearningScopeRequest updatedLearningScopeRequest)
    {
        // Taken from the current scope and copied onto the service's result, so the include
        // choices survive a recalculation whose request carries only the filter settings.
        var learningScopeToInclude = LearningScope.IncludeProgressSettings;
        // Uses CancellationToken.None, so this call cannot be cancelled, even from ProcessNext.
        var updatedLearningScope = await learningGoalsService.GetUpdatedLearningScopeAsync(updatedLearningScopeRequest, CancellationToken.None);
        updatedLearningScope.IncludeProgressSettings = learningScopeToInclude;

        Set(updatedLearningScope);
    }

    public void Set(LearningScopeInfo learningScope)
    {
        LearningScope = learningScope;
    }

    /// <summary>
    /// Rebuilt from LearningScope on every read with nothing cached, so the filter and ContentInfo
    /// objects it hands out are new each time and are not parts of LearningScope.
    /// </summary>
    public Tree Tree
    {
        get
        {
            // First pass: for each data item key, build the ContentInfo and the two filter
            // dictionaries that the second pass looks up by key.
            var importanceSettings =
                new Dictionary<string, Dictionary<EvidenceTypeEnum, ImportanceFilter>>();
            var complexitySettings =
                new Dictionary<string, Dictionary<ComplexityFilters, ComplexityFilter>>();
            var contentInfo = new Dictionary<string, ContentInfo>();



            foreach (var dataItem in LearningScope.DataItems)
            {
                // Only keys present in IncludeProgressSettings get a ContentInfo. The second pass
                // looks up contentInfo for every key except "Test", so those keys must be present
                // here or the lookup throws KeyNotFoundException.
                if (LearningScope.IncludeProgressSettings.Keys.Contains(dataItem.Key))
                {
                    // TotalTime adds Time times Count to TimeInSeconds times Count over 60,
                    // divides by 60 and rounds up; MinutesPerDay divides the same sum by TotalDays
                    // and rounds up. Example: Time 2, TimeInSeconds 30 and Count 30 give 60 + 15 =
                    // 75, so TotalTime is ceil(1.25) = 2 and, over 10 days, MinutesPerDay is
                    // ceil(7.5) = 8. Because the last division is in double, a TotalDays of 0
                    // yields infinity or NaN rather than an exception.
                    contentInfo.Add(dataItem.Key,
                        new ContentInfo()
                        {
                            UnitsCount = dataItem.Value.Count,
                            TotalTime =
                                Math.Ceiling(
                                    ((double)(dataItem.Value.Time * dataItem.Value.Count) +
                                     (double)((dataItem.Value.TimeInSeconds * dataItem.Value.Count) / 60)) /
                                    60.0),
                            MinutesPerDay =
                                Math.Ceiling(
                                    ((double)(dataItem.Value.Time * dataItem.Value.Count +
                                      dataItem.Value.TimeInSeconds *
                                      dataItem.Value.Count / 60) / (double)LearningScope.TotalDays)),
                            //This is used colate with the checkbox on for the learning scope need.
                            IncludeProgressSettings = LearningScope.IncludeProgressSettings[dataItem.Key]
                        }
                    );
                }

                // A key with importance settings must also have complexity settings, because the
                // next lines index ComplexitySettings with it.
                if (LearningScope.ImportanceSettings.Keys.Contains(dataItem.Key))
                {
                    var updatedImportanceSettings = LearningScope.ImportanceSettings[dataItem.Key];
                    var updatedComplexitySettings = LearningScope.ComplexitySettings[dataItem.Key];

                    var importanceAllSelected = false;
                    var complexityAllSelected = false;

                    // A list holding only 0 means every filter of that kind starts selected.
                    if (updatedImportanceSettings.Count == 1 && updatedImportanceSettings[0] == 0)
                    {
                        importanceAllSelected = true;
                    }

                    if (updatedComplexitySettings.Count == 1 && updatedComplexitySettings[0] == 0)
                    {
                        complexityAllSelected = true;
                    }

                    // All five importance filters start with the all-selected value;
                    // EvidenceTypeEnum.Other is shown under the name "Community".
                    var updatedSettings =
                        new Dictionary<EvidenceTypeEnum, ImportanceFilter>
                        {
                            {
                                EvidenceTypeEnum.Critical, new ImportanceFilter()
                                {
                                    Name = "Critical",
                                    Selected = importanceAllSelected
                                }
                            },
                            {
                                EvidenceTypeEnum.Essential, new ImportanceFilter()
                                {
                                    Name = "Essential",
                                    Selected = importanceAllSelected
                                }
                            },
                            {
                                EvidenceTypeEnum.Core, new ImportanceFilter()
                                {
                                    Name = "Core",
                                    Selected = importanceAllSelected
                                }
                            },
                            {
                                EvidenceTypeEnum.Tested, new ImportanceFilter()
                                {
                                    Name = "Tested",
                                    Selected = importanceAllSelected
                                }
                            },
                            {
                                EvidenceTypeEnum.Other, new ImportanceFilter()
                                {
                                    Name = "Community",
                                    Selected = importanceAllSelected
                                }
                            }
                        };


                    // Six complexity entries, levels 1 to 5 plus Underfined with Id -1 and short
                    // name "N/A", all starting with the all-selected value.
                    var updatedComplexity =
                        new Dictionary<ComplexityFilters, ComplexityFilter>
                        {
                            {
                                ComplexityFilters.Level1, new ComplexityFilter()
                                {
                                    ComplexityLevel = new Level
                                    {
                                        Id = 1, Name = "PGY1 & PGY2", ShortName = "L 1"
                                    },
                                    Selected = complexityAllSelected
                                }
                            },
                            {
                                ComplexityFilters.Level2, new ComplexityFilter()
                                {
                                    ComplexityLevel = new Level
                                    {
                                        Id = 2, Name = "PGY3", ShortName = "L 2"
                                    },
                                    Selected = complexityAllSelected
                                }
                            },
                            {
                                ComplexityFilters.Level3, new ComplexityFilter()
                                {
                                    ComplexityLevel = new Level
                                    {
                                        Id = 3, Name = "PGY4", ShortName = "L 3"
                                    },
                                    Selected = complexityAllSelected
                                }
                            },
                            {
                                ComplexityFilters.Level4, new ComplexityFilter()
                                {
                                    ComplexityLevel = new Level
                                    {
                                        Id = 4, Name = "PGY5", ShortName = "L 4"
                                    },
                                    Selected = complexityAllSelected
                                }
                            },
                            {
                                ComplexityFilters.Level5, new ComplexityFilter()
                                {
                                    ComplexityLevel = new Level
                                    {
                                        Id = 5, Name = "Fellow", ShortName = "L 5"
                                    },
                                    Selected = complexityAllSelected
                                }
                            },
                            {
                                ComplexityFilters.Underfined, new ComplexityFilter()
                                {
                                    ComplexityLevel = new Level
                                    {
                                        Id = -1, Name = string.Empty, ShortName = "N/A"
                                    },
                                    Selected = complexityAllSelected
                                }
                            }

                        };

                    // Otherwise each listed value is cast to EvidenceTypeEnum and marks that one
                    // filter selected; a value that matches none of the five keys throws
                    // KeyNotFoundException. A list that is empty, or contains 0 or -2 anywhere,
                    // marks nothing here. So [0] stays all selected, while [0, 3] ends with none
                    // selected.
                    if (updatedImportanceSettings.Count >= 1 && !updatedImportanceSettings.Contains(0) &&
                        !updatedImportanceSettings.Contains(-2))
                    {
                        foreach (var v in updatedImportanceSettings)
                        {
                            updatedSettings[(EvidenceTypeEnum) v].Selected = true;
                        }
                    }

                    // Same rule for complexity values cast to ComplexityFilters: [2, 4] selects
                    // only the entries whose ComplexityFilters values are 2 and 4.
                    if (updatedComplexitySettings.Count >= 1 && !updatedComplexitySettings.Contains(0) &&
                        !updatedComplexitySettings.Contains(-2))
                    {
                        foreach (var v in updatedComplexitySettings)
                        {
                            updatedComplexity[(ComplexityFilters) v].Selected = true;
                        }
                    }

                    importanceSettings.Add(dataItem.Key, updatedSettings);
                    complexitySettings.Add(dataItem.Key, updatedComplexity);
                }
            }

            // Second pass. Node order is the header, then content nodes in DataItems order, then
            // totals and days, with the filler always last.
            var tree = new Tree();

            var node = new Node() {NodeType = (int) NodeType.Header, Data = "Content Type"};

            tree.Children.Add(node);

            foreach (var dataItem in LearningScope.DataItems)
            {
                //checks to see if key is test. If test remove it.
                if (!dataItem.Key.Equals("Test"))
                {
                    // Each content node carries a one-entry dictionary from its key to its
                    // ContentInfo and starts expanded.
                    var newNode = new Node
                        {NodeType = (int) NodeType.Content, Data = new Dictionary<string, ContentInfo>
                        {
                            {dataItem.Key, contentInfo[dataItem.Key]}
                        }, Expanded = true};

                    if (!dataItem.Key.Equals("Topic"))
                    {
                        // The filters payload is a three-item list in fixed order: key, importance
                        // dictionary, complexity dictionary. The key must have had importance
                        // settings, or the lookup throws.
                        newNode.Children.Add(
                            new Node
                            {
                                NodeType = (int) NodeType.Filters,
                                Data = new List<object>
                                    {dataItem.Key, importanceSettings[dataItem.Key], complexitySettings[dataItem.Key]}
                            });
                    }

                    tree.Children.Add(
                        newNode);
                }
            }

            // The totals are Count, Total.Time over 60 rounded up, and Total.Time over TotalDays
            // rounded up; a Time of 150 over 7 days gives [count, 3, 22].
            var child2 = new Node {NodeType = (int) NodeType.TotalTime, Data = new List<double>{LearningScope.Total.Count, Math.Ceiling(LearningScope.Total.Time/60.0), Math.Ceiling(LearningScope.Total.Time/(double)LearningScope.TotalDays)} };
            tree.Children.Add(child2);

            var child1 = new Node() { NodeType = (int)NodeType.Days, Data = LearningScope.TotalDays };
            tree.Children.Add(child1);

            // The filler node carries no data.
            tree.Children.Add(new Node {NodeType = (int) NodeType.Filler});
            return tree;
        }
    }

    /// <summary>
    /// Selected flag shared by both filter kinds; Tree sets it from the all-selected rule or from
    /// the listed values.
    /// </summary>
    public abstract class FilterState
    {
        /// <summary>
        /// Gets or sets a value indicating wether a filter state is selected
        /// </summary>
        public bool Selected { get; set; }
    }

    public class ImportanceFilter : FilterState
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }
    }

    public class ComplexityFilter : FilterState
    {
        /// <summary>
        /// Gets or sets the complexity level.
        /// </summary>
        /// <value>The complexity level.</value>
        public Level ComplexityLevel { get; set; }
    }

    /// <summary>
    /// Per-item figures computed in Tree; IncludeProgressSettings is copied from the scope's entry
    /// for the same key.
    /// </summary>
    public class ContentInfo
    {
        /// <summary>
        /// Gets or sets the counts of units.
        /// </summary>
        /// <value>The counts.</value>
        public int UnitsCount { get; set; }

        /// <summary>
        /// Gets or sets the total time.
        /// </summary>
        /// <value>The total time.</value>
        public double TotalTime { get; set; }

        /// <summary>
        /// Gets or sets the minutes per day.
        /// </summary>
        /// <value>The minutes per day.</value>
        public double MinutesPerDay { get; set; }
            
        /// <summary>
        /// Gets or sets wether or not it should include progress
        /// </summary>
        /// <value>Boolean</value>
        public bool IncludeProgressSettings { get; set; }
    }

    /// <summary>
    /// The view types RigorAdapter builds its rows for; the filler is its footer.
    /// </summary>
    private enum NodeType
    {
        /// <summary>
        /// Cast to int when assigned to Node.NodeType; Filler is the only negative value.
        /// </summary>
        Filler = -1,
        Filters = 1,
        Header = 2,
        Content = 3,
        TotalTime = 4,
        Days = 5
    }
}
