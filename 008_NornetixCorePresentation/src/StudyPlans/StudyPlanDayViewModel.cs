/*
 * Shows one study-plan day and its conference sessions, and starts the day's scheduled questions
 * or cards. Initialize stores the plan, day number and flags, and must run first because Load
 * reads them. OnStart runs Load on the first start and only refreshes progress on later starts.
 * Load fetches the day through the API service and fills the shared state: `data`, the per-type
 * item lists, the two Activities widgets, Summary and ConferenceModel. BuildLayout and
 * BuildConferenceLayout turn that state into Trees, and the nested layout classes map a tapped
 * node back to a navigation call or to one of this class's commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Files;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Data.StudyPlans;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.TreeInterfaces;
using Nornetix.Core.Presentation.Events;
using Nornetix.Core.Presentation.QBank;
using ObjectFactory = Nornetix.CrossCutting.ObjectFactory;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.QBank.Obsolete;
using Nornetix.Core.Presentation.SmartLearning;
using static Nornetix.Core.BusinessLogic.App;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ExternalLink = Nornetix.Core.Data.ExternalLink;
using File = Nornetix.Core.Data.Files.File;

namespace Nornetix.Core.Presentation.StudyPlans
{
    /// <summary>
    /// Implements IHasInitializer, so Initialize is the only place plan, day and flags are set.
    /// Everything computed from `plan`, such as DayDate and DaysCount, needs Initialize to have
    /// run.
    /// </summary>
    public class StudyPlanDayViewModel : ViewModel, IHasInitializer<StudyPlanDayViewModel.Params>
    {
        /// <summary>
        /// Carries the start-up arguments to Initialize. By default passGroupId is 0 and
        /// isCustomStudyPlan is false. Reading is not a constructor parameter and has to be set
        /// through its property.
        /// </summary>
        public class Params
        {
            public Params(UserStudyPlanInfo plan, int day, int passGroupId = 0, bool isCustomStudyPlan = false)
            {
                Plan = plan;
                Day = day;
                IsCustomStudyPlan = isCustomStudyPlan;
                PassGroupId = passGroupId;
            }

            public UserStudyPlanInfo Plan { get; set; }
            public int Day { get; set; }
            public bool IsCustomStudyPlan { get; set; }
            public int PassGroupId { get; set; }
            /// <summary>
            /// When true, Load keeps SelectedTypeIndex at 1 even if the day has conference
            /// sessions.
            /// </summary>
            public bool Reading { get; set; }
        }

        /// <summary>
        /// Pairs a tree from BuildConferenceTree with the view model that built it, so node taps
        /// can run the parent's commands.
        /// </summary>
        public class ConferenceLayout
        {
            public StudyPlanDayViewModel Parent { get; }
            public Tree Tree { get; internal set; }

            public ConferenceLayout(StudyPlanDayViewModel parent)
            {
                Parent = parent;
            }

            /// <summary>
            /// Reads the node's data as a ConferenceItem and switches on NodeType as a
            /// ConferenceItemType. Each case takes a typed payload out of item.NodeContent with
            /// GetData and executes the matching parent command. The GetData type must match what
            /// the conference model stored for that node type. Node types without a case do
            /// nothing.
            /// </summary>
            public void NavigateTo(Node node)
            {
                var item = node.GetData<ConferenceItem>();
                switch (node.NodeType)
                {
                    case (int)ConferenceItemType.Topic:
                        var topic =
                            item.NodeContent.GetData<EventTopicWithProgress>().LinkedTopic.Topic.AsObjectLink();
                        Parent.ShowTopic.Execute(topic);
                        break;
                    case (int)ConferenceItemType.Technique:
                        var technique = item.NodeContent.GetData<LinkedTechnique>().Technique.AsObjectLink();
                        Parent.ShowTechnique.Execute(technique);
                        break;
                    case (int)ConferenceItemType.Case:
                        var @case = item.NodeContent.GetData<LinkedCase>().Case;
                        Parent.ShowCase.Execute(@case.GetLink());
                        break;
                    // Builds the ObjectLink by hand from the article's Id as a string and its
                    // Title.
                    case (int)ConferenceItemType.Article:
                        var article = item.NodeContent.GetData<LinkedArticle>().Article;
                        Parent.ShowArticle.Execute(new ObjectLink(article.Id.ToString(), article.Title));
                        break;
                    // The exam payload is a LinkedTest/TestRunInfo pair. Only the key's test code
                    // goes to ShowExam, which then looks up the conference session that owns the
                    // exam.
                    case (int)ConferenceItemType.Exam:
                        var testcode = item.NodeContent.GetData<KeyValuePair<LinkedTest, TestRunInfo>>().Key.TestInfo.TestCode;
                        Parent.ShowExam.Execute(testcode);
                        break;
                    case (int)ConferenceItemType.Video:
                        var video = item.NodeContent.GetData<LinkedVideo>().Video;
                        Parent.ShowVideo.Execute(video.GetLink());
                        break;
                    case (int)ConferenceItemType.CourseChair:
                        var model = item.NodeContent.GetData<ConferenceModeratorsModel>();
                        Parent.ShowModeratorsList.Execute(model);
                        break;
                    case (int)ConferenceItemType.Document:
                        var file = item.NodeContent.GetData<File>();
                        Parent.ShowDocument.Execute(file);
                        break;
                    case (int)ConferenceItemType.Link:
                        var url = item.NodeContent.GetData<ExternalLink>();
                        Parent.OpenLink.Execute(url);
                        break;
                }
            }
        }

        /// <summary>
        /// The constants are the NodeType values that BuildTree assigns and NavigateTo compares
        /// against, so any change must keep both sides in step. Summary and StepHeader nodes have
        /// no branch in NavigateTo, so tapping them does nothing.
        /// </summary>
        public class DayLayout
        {
            public const int Summary = 1;
            public const int StepHeader = 2;
            public const int Topic = 3;
            public const int Article = 4;
            public const int Video = 5;
            public const int Case = 6;
            public const int Test = 7;
            public const int Link = 8;
            public const int Technique = 9;

            /// <summary>
            /// Set by BuildLayout, and Test nodes go through it instead of the navigation service.
            /// If it is null, tapping a test does nothing because of the null-conditional invoke.
            /// </summary>
            internal Action<string> OnNavigateToExam;

            public Tree Tree { get; internal set; }

            /// <summary>
            /// Resolves INavigationService from ObjectFactory on every call. Each branch reads the
            /// data type that BuildTree stored for that node type, for example DayTopic for Topic
            /// and UserTestRunBrief for Test.
            /// </summary>
            public void NavigateTo(Node node)
            {
                var navigation = Nornetix.CrossCutting.ObjectFactory.Instance.Get<INavigationService>();
                if (node.NodeType == Topic)
                {
                    var topic = node.GetData<DayTopic>().Topic;
                    navigation.ShowTopic(topic);
                }
                else if (node.NodeType == Technique)
                {
                    var technique = node.GetData<DayTechnique>().Technique;
                    navigation.ShowTechniqueGuide(technique.AsObjectLink());
                }
                else if (node.NodeType == Article)
                {
                    var article = node.GetData<DayArticle>().Article;
                    navigation.ShowArticle(article.GetLink());
                }
                else if (node.NodeType == Video)
                {
                    var video = node.GetData<DayVideo>().Video;
                    navigation.ShowVideo(video.GetLink());
                }
                else if (node.NodeType == Case)
                {
                    var cas = node.GetData<DayCase>().Case;
                    navigation.ShowCase(cas.GetLink());
                }
                else if (node.NodeType == Test)
                {
                    var testcode = node.GetData<UserTestRunBrief>().TestInfo.TestCode;
                    OnNavigateToExam?.Invoke(testcode);
                }
                else if (node.NodeType == Link)
                {
                    var url = node.GetData<DayLink>().Link.Url;
                    navigation.ShowUrl(url);
                }
            }
        }

        /// <summary>
        /// These commands are created in the constructor and drive the navigation for conference
        /// nodes. Their public setters let a view replace them.
        /// </summary>
        public ICommand ShowCase { get; set; }
        public ICommand ShowVideo { get; set; }
        public ICommand ShowTopic { get; set; }
        public ICommand ShowTechnique { get; set; }
        public ICommand ShowArticle { get; set; }
        public ICommand ShowExam { get; set; }
        public ICommand ShowModeratorsList { get; set; }
        public ICommand ShowDocument { get; set; }
        public ICommand OpenLink { get; set; }

        /// <summary>
        /// ConsumeDayProgress sets this from the activity, question and card counts.
        /// TakeScheduledQuestions and TakeScheduledCards read its Due values to choose between the
        /// "take due" link and the "retake" link.
        /// </summary>
        public (Counts Activities, Counts Questions, Counts Cards) Scheduled
        {
            get => scheduled;
            set => this.SetAndRaiseIfChanged(ref scheduled, value, nameof(Scheduled));
        }

        public IAsyncOperation TakeScheduledQuestions { get; }

        public IAsyncOperation TakeScheduledCards { get; }

        public event EventHandler ProgressChanged;

        /// <summary>
        /// Computed from `data`, so Load raises the change notification for it by name once the
        /// data is stored.
        /// </summary>
        public bool IsLoaded => data != null;

        public IAsyncOperation Load { get; }

        public int DayNumber { get; private set; }

        /// <summary>
        /// Both this and DayDate read `plan`, which is null until Initialize runs.
        /// </summary>
        public int DaysCount => plan.Duration;

        /// <summary>
        /// Day 1 is the plan's start date itself, so day 3 adds two days. The format gives the full
        /// weekday, the full month name and the day without a leading zero, using the current
        /// culture.
        /// </summary>
        public string DayDate => plan.StartDate
            .AddDays(DayNumber -1)
            .Date
            .ToString("dddd, MMMM d");

        public ExecutionType ExecutionType => plan.ExecutionType;

        /// <summary>
        /// False before Load and also when the sessions collection is null or empty.
        /// </summary>
        public bool HasConferences => data?.StudyPlanDayEventSessions?.Any() == true;

        public int Completion
        {
            get => completion;
            internal set => this.SetAndRaiseIfChanged(ref completion, value, nameof(Completion));
        }

        public int Total
        {
            get => total;
            internal set => this.SetAndRaiseIfChanged(ref total, value, nameof(Total));
        }

        public bool ProgressRefreshing
        {
            get => progressRefreshing;
            internal set => this.SetAndRaiseIfChanged(ref progressRefreshing, value, nameof(ProgressRefreshing));
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => this.SetAndRaiseIfChanged(ref _isBusy, value, nameof(IsBusy));
        }

        /// <summary>
        /// Assigned by Load and added as the first node by BuildTree when includeSummary is true.
        /// </summary>
        public DaySummary Summary { get; internal set; }

        /// <summary>
        /// Starts at 1 in the constructor. After Load it becomes 0 only when conference sessions
        /// exist and Reading was not requested.
        /// </summary>
        public int SelectedTypeIndex
        {
            get => _selectedTypeIndex;
            set => this.SetAndRaiseIfChanged(ref _selectedTypeIndex, value, nameof(SelectedTypeIndex));
        }

        public ConferenceModel ConferenceModel { get; internal set; }

        /// <summary>
        /// Assigned only when the scheduled card count is above zero, so it stays null for days
        /// without cards. Once assigned, it is not cleared by later progress updates.
        /// </summary>
        public Activities Cards
        {
            get;
            private set;
        }

        /// <summary>
        /// Assigned on every progress update, unlike Cards.
        /// </summary>
        public Activities Questions
        {
            get;
            private set;
        }

        /// <summary>
        /// Holds the subscription for the document being prepared. Assigning a new Disposable
        /// disposes the previous one, so only the most recently chosen file reaches doc.Open.
        /// </summary>
        private readonly SerialDisposable _activeDocument = new SerialDisposable();

        /// <summary>
        /// Wires up the commands and the three async operations but loads nothing. The Load lambda
        /// runs only after OnStart, by which time TakeScheduledQuestions and TakeScheduledCards
        /// below are already assigned.
        /// </summary>
        public StudyPlanDayViewModel(IApiService api, INavigationService navigation,
            IRemoteDocuments documents, IQBankService qBankService)
        {
            this.api = api;
            _navigation = navigation;
            _documents = documents;
            _qBankService = qBankService;

            ShowCase = new RelayCommand<ObjectLink>(obj => navigation.ShowCase(obj));
            ShowVideo = new RelayCommand<ObjectLink>(obj => navigation.ShowVideo(obj));
            ShowTopic = new RelayCommand<ObjectLink>(obj => navigation.ShowTopic(obj));
            ShowTechnique = new RelayCommand<ObjectLink>(obj => navigation.ShowTechniqueGuide(obj));
            ShowArticle = new RelayCommand<ObjectLink>(obj => navigation.ShowArticle(obj));
            // Searches the loaded sessions for the first one whose timeslot attachments include an
            // exam with this test code, and passes that session's id as the dry-run option. The id
            // is null when no session matches or nothing is loaded. Codes starting with "QB-" get
            // AllowRun false, while dry runs are allowed for every code.
            ShowExam = new RelayCommand<string> (testcode =>
               {
                   var anySession = data?.StudyPlanDayEventSessions
                       ?.FirstOrDefault(s => s.Timeslots.Any(t => t.Attachments.Exams.Any(exam => exam.Id == testcode)));
                   navigation.Push<TestStartupViewModel>(new TestStartupViewModel.Params
                   {
                       TestCode = testcode,
                       Fixed = true,
                       AllowRun = !testcode.StartsWith("QB-"),
                       AllowDryRun = true,
                       DryRunOptions = new TestDryRunOptions
                       {
                           EventSessionId = anySession?.EventSessionId.ToString()
                       }
                   });
               });
            ShowDocument = new RelayCommand<File>(OpenRemoteFile);
            OpenLink = new RelayCommand<ExternalLink>(OpenExternalLink);
            // Hands the model's conference link and moderators to the authors list screen.
            ShowModeratorsList =
                new RelayCommand<ConferenceModeratorsModel>(model => navigation.ShowAuthorsList(model.ConferenceLink, model.Moderators));

            SelectedTypeIndex = 1;

            // The order matters here. The per-type lists and both widgets must exist before
            // ConsumeDayProgress writes progress into them, and ConferenceModel must exist before
            // SelectedTypeIndex is chosen and IsLoaded is raised for the view.
            Load = new AsyncOperation(async ct =>
            {
                // Sends the current tenant, the plan id, the day number, the pass group and the
                // custom-plan flag.
                data = await api.StudyPlans.GetDay(Nornetix.Core.BusinessLogic.Tenant.Current.Id,
                    plan.Id, DayNumber,_passGroupId, _isCustomStudyPlan, ct);

                // QuestionsCount sums the per-topic question counts, so topics with 10 and 5
                // questions give 15. An exam with a null ExamType gets the enum's default value.
                var summary = new DaySummary
                {
                    Specialty = data.PrimarySpecialty,
                    TopicsCount = data.Topics.Count,
                    QuestionsCount = data.Topics.Sum(x => x.QuestionsCount),
                    TechniquesCount = data.Techniques.Count,
                    ArticlesCount = data.Articles.Count,
                    VideosCount = data.Videos.Count,
                    CasesCount = data.Cases.Count,
                    LinksCount = data.Links.Count,
                    Exams = data.Tests.Select(x => new ExamEntry
                    {
                        Number = x.SequenceNumber,
                        ExamType = x.TestInfo.ExamType ?? default,
                        SpecialtyId = data.PrimarySpecialty.Id
                    }).ToList()
                };

                // Authors and Sponsors stay null when the topic's own lists are null, rather than
                // becoming empty arrays.
                topics = data.Topics.Select(x => new DayTopic
                {
                    Topic = x.Topic.AsObjectLink(),
                    QuestionsCount = x.QuestionsCount,
                    Authors = x.Topic.Authors?.Select(u => u.AsObjectLink()).ToArray(),
                    Sponsors = x.Topic.Sponsors?.Select(s => s.AsObjectLink()).ToArray(),
                }).ToList();

                techniques = data.Techniques.Select(x => new DayTechnique
                {
                    Technique = x.Technique
                }).ToList();


                articles = data.Articles.Select(x => new DayArticle
                {
                    Article = x.Article
                }).ToList();

                videos = data.Videos.Select(x => new DayVideo
                {
                    Video = x.Video
                }).ToList();


                cases = data.Cases.Select(x => new DayCase
                {
                    Case = x.Case
                }).ToList();

                exams = data.Tests.Select(x => new UserTestRunBrief
                {
                    TestInfo = x.TestInfo
                }).ToList();

                links = data.Links.Select(x => new DayLink
                {
                    Link = x
                }).ToList();

                // The widget's TakeScheduledItems is the same operation this view model exposes.
                // Its ViewActivities command reads data.CardsLink when it runs, not when the
                // widget is built.
                cardsWidget = new Activities("Cards")
                {
                    TakeScheduledItems = TakeScheduledCards,
                    ViewActivities = new RelayCommand(() =>
                    {
                        navigation.Push<CardsListingViewModel>(new CardsListingViewModel.Params
                        {
                            Title = "Daily Learning Cards",
                            Source = data.CardsLink
                        });
                    })
                };
                
                // Built the same way as the cards widget, but it reads data.QuestionsLink and
                // opens the question listing.
                questionsWidget = new Activities("Questions")
                {
                    TakeScheduledItems = TakeScheduledQuestions,
                    ViewActivities = new RelayCommand(() =>
                    {
                        _navigation.Push<QuestionListingViewModel>(new QuestionListingViewModel.Params
                        {
                            Title = "Daily Learning Questions",
                            Source = data.QuestionsLink
                        });
                    })
                };

                Summary = summary;

                // Applies the progress already included in the day payload, so the widgets and
                // items are filled without a separate progress request.
                ConsumeDayProgress(data.Progress);


                // Uses the 12-hour time formatter. Its Date is worked out the same way as DayDate:
                // the start date plus DayNumber minus 1 days.
                ConferenceModel = new ConferenceModel(data.StudyPlanDayEventSessions, new TimeFormatter12Hours())
                {
                    Tenant = Nornetix.Core.BusinessLogic.Tenant.Current.Id,
                    GroupId = _passGroupId,
                    Date = plan.StartDate.AddDays(DayNumber - 1)
                };
                ConferenceModel.Watch(Lifecyle);

                // For example, a day with sessions and Reading false selects 0, while the same day
                // with Reading true, or a day without sessions, selects 1.
                SelectedTypeIndex = HasConferences && !_openReading ? 0 : 1;
                OnPropertyChanged(nameof(IsLoaded));

            });

            // If Due for questions is above zero it uses the "take due" link, otherwise the
            // "retake" link, and it does nothing when the chosen link is null. The test is started
            // and marked active. Navigation to the test run, or error handling, is put off through
            // WhenBecomeActive with runOnce, so it happens once this view model is active. IsBusy
            // covers only the start call.
            TakeScheduledQuestions = new AsyncOperation(async ct =>
            {
                // Copies the tuple into a local so both the Due check and the link choice use the
                // same snapshot.
                var scheduled = Scheduled;

                var link = scheduled.Questions.Due > 0 ?
                    data.TakeDueQuestionsLink :
                    data.RetakeQuestionsLink;

                if (link != null)
                {
                    IsBusy = true;
                    try
                    {
                        var userTest =
                            await _qBankService.StartTestByLink(link.Href.ToString());
                        var model = TestModel.Running(userTest);
                        model.MakeActive();

                        WhenBecomeActive(() =>
                        {
                            _navigation.Push<TestRunViewModel>(model.Key);
                        }, runOnce: true);

                    }
                    catch (Exception ex)
                    {
                        WhenBecomeActive(() => { ExceptionHandler.Handle(ex); }, runOnce: true);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
            });

            // Chooses the link the same way as the questions operation, using the card Due count.
            // `deck` stays null when no link is chosen or when CreateCardSet fails, so the card
            // deck screen is pushed only after a successful creation. That push happens right away
            // rather than being put off until this view model becomes active.
            TakeScheduledCards = new AsyncOperation(async ct =>
            {
                var scheduled = Scheduled;

                var link = scheduled.Cards.Due > 0 ?
                    data.TakeDueCardsLink :
                    data.RetakeCardsLink;

                ObjectLink deck = null;

                if (link != null)
                {
                    IsBusy = true;
                    try
                    {
                        deck = await api.Cards.CreateCardSet(link.Href, ct);
                        
                    }
                    catch (Exception ex)
                    {
                        WhenBecomeActive(() => { ExceptionHandler.Handle(ex); });
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
                
                if (deck != null)
                {
                    ObjectFactory.Instance.Get<INavigationService>()
                        .Push<CardDeckViewModel>(CardDeckViewModel.Params.Deck(deck));
                }

            });
        }

        /// <summary>
        /// The first start loads the whole day, and ExecuteIfNotRunning keeps a repeated start from
        /// overlapping a running load. Later starts only refresh progress, which needs the widgets
        /// that Load created.
        /// </summary>
        protected override void OnStart()
        {
            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning();
            }
            else
            {
                RefreshProgress();
            }
        }

        /// <summary>
        /// Only one refresh runs at a time: a new request starts only when there was no earlier
        /// task or that task has completed. The Finally resets the busy flags on both success and
        /// error. Success applies the new progress and raises ProgressChanged on the UI scheduler.
        /// </summary>
        private void RefreshProgress()
        {
            if (refresh == null || refresh.IsCompleted)
            {
                var task = api.StudyPlans.GetDayProgress(Nornetix.Core.BusinessLogic.Tenant.Current.Id, plan.Id, DayNumber, _isCustomStudyPlan, CancellationToken.None);

                ProgressRefreshing = true;
                cardsWidget.Loading = true;
                questionsWidget.Loading = true;

                task
                    .ToObservable()
                    .ObserveOn(Schedulers.UI)
                    .Finally(() =>
                    {
                        ProgressRefreshing = false;
                        cardsWidget.Loading = false;
                        questionsWidget.Loading = false;
                    })
                    .Subscribe(p =>
                    {
                        ConsumeDayProgress(p);
                        ProgressChanged?.Invoke(this, EventArgs.Empty);
                    }, e =>
                    {
                        ExceptionHandler.Handle(e, false);
                    });
                // Stored after subscribing, so the next call can check whether this request has
                // finished.
                refresh = task;
            }
        }

        private void OpenExternalLink(ExternalLink link)
        {
            _navigation.ShowUrl(link.Url);
        }

        private void OpenRemoteFile(File file)
        {
            SetActiveDocument(file);
        }

        /// <summary>
        /// A null file disposes any pending preparation and stops there. Otherwise the File is
        /// copied into a RemoteFile and prepared through the document service. The result is opened
        /// on the UI scheduler and errors go to the exception handler.
        /// </summary>
        private void SetActiveDocument(File file)
        {
            if (file == null)
            {
                _activeDocument.Disposable = null;
                return;
            }

            var remote = new RemoteFile
            {
                Id = file.Id,
                Filename = file.Name,
                Type = file.Type,
                Url = file.Url
            };

            _activeDocument.Disposable = _documents.Prepare(remote)
                .ObserveOn(Schedulers.UI)
                .Subscribe(doc =>
                {
                    doc.Open();
                }, ex =>
                {
                    ExceptionHandler.Handle(ex);
                });
        }

        /// <summary>
        /// Null Completion and Total become 0. Topics, videos and cases are matched by id and
        /// articles by PostId as a string. Items missing from a dictionary keep their earlier
        /// progress. Exams are matched the other way round: each progress entry updates the first
        /// exam with that test code, and entries with no matching exam are ignored. Needs the lists
        /// that Load built.
        /// </summary>
        private void ConsumeDayProgress(DayStudyProgress dayProgress)
        {
            Completion = dayProgress.Completion ?? 0;
            Total = dayProgress.Total ?? 0;

            Scheduled = (new Counts(dayProgress.ScheduledActivitiesCount, dayProgress.CompletedActivitiesCount), 
                new Counts(dayProgress.ScheduledQuestionsCount, dayProgress.CompletedQuestionsCount),
                new Counts(dayProgress.ScheduledCardsCount, dayProgress.CompletedCardsCount));

            foreach (var item in topics)
            {
                if (dayProgress.Topics.TryGetValue(item.Topic.Id, out var pair))
                {
                    item.TopicProgress = pair.TopicProgress;
                    item.QuestionsProgress = pair.QuestionsProgress;
                }
            }
            foreach (var item in articles)
            {
                if (dayProgress.Articles.TryGetValue(item.Article.PostId.ToString(), out var value))
                {
                    item.Progress = value;
                }
            }
            foreach (var item in videos)
            {
                if (dayProgress.Videos.TryGetValue(item.Video.Id, out var value))
                {
                    item.Progress = value;
                }
            }
            foreach (var item in cases)
            {
                if (dayProgress.Cases.TryGetValue(item.Case.Id, out var value))
                {
                    item.Progress = value;
                }
            }

            foreach (var entry in dayProgress.Exams)
            {
                var last = exams.FirstOrDefault(x => x.TestInfo.TestCode == entry.Key);
                if (last != null)
                {
                    last.TestRun = entry.Value;
                }
            }

            ConsumeCardsProgress(dayProgress);
            ConsumeQuestionsProgress(dayProgress);
        }

        /// <summary>
        /// Due is scheduled minus completed: 20 scheduled and 12 completed give DueCount 8 and
        /// DoneCount 12. Count and ScheduledItemsCount both hold the scheduled total. Each content
        /// count pairs a number with the matching optional value.
        /// </summary>
        private void ConsumeCardsProgress(DayStudyProgress dayProgress)
        {
            var cardsWidget = this.cardsWidget;
            cardsWidget.Count = dayProgress.ScheduledCardsCount;
            cardsWidget.DueCount = dayProgress.ScheduledCardsCount - dayProgress.CompletedCardsCount;
            cardsWidget.DoneCount = dayProgress.CompletedCardsCount;
            cardsWidget.ScheduledItemsCount = dayProgress.ScheduledCardsCount;
            cardsWidget.ItemsDueCount = dayProgress.ScheduledCardsCount - dayProgress.CompletedCardsCount;
            cardsWidget.PercentCompleted = dayProgress.CardsCompletion;
            cardsWidget.AverageMastery = dayProgress.CardsMastery ?? 0;
            cardsWidget.DueContentCounts = new Activities.ContentCounts
            {
                Cards = (dayProgress.ScheduledCardsCount - dayProgress.CompletedCardsCount, dayProgress.CardsOptional)
            };
            cardsWidget.DoneContentCounts = new Activities.ContentCounts
            {
                Cards = (dayProgress.CompletedCardsCount, dayProgress.CardsOptional)
            };
            cardsWidget.MarkUpdated();
            // Keeps Cards unset for days with no scheduled cards, so a view can tell there is
            // nothing to show.
            if (dayProgress.ScheduledCardsCount > 0)
            {
                Cards = cardsWidget;
            }
        }

        /// <summary>
        /// The widget counts activities without cards. For example, 30 scheduled activities with 20
        /// of them cards gives Count 10. If 15 activities are completed and 12 of those are cards,
        /// done is 3 and due is 7. ItemsDueCount is worked out separately from the question counts.
        /// </summary>
        private void ConsumeQuestionsProgress(DayStudyProgress dayProgress)
        {
            int count = dayProgress.ScheduledActivitiesCount - dayProgress.ScheduledCardsCount;
            int done = dayProgress.CompletedActivitiesCount - dayProgress.CompletedCardsCount;
            var questionsWidget = this.questionsWidget;
            questionsWidget.Count = count;
            questionsWidget.DueCount = count - done;
            questionsWidget.DoneCount = done;
            questionsWidget.ScheduledItemsCount = dayProgress.ScheduledQuestionsCount;
            questionsWidget.ItemsDueCount = dayProgress.ScheduledQuestionsCount - dayProgress.CompletedQuestionsCount;
            questionsWidget.PercentCompleted = dayProgress.ActivitiesCompletionCardsExcluded;
            questionsWidget.AverageMastery = dayProgress.ActivitiesMasteryCardsExcluded ?? 0;
            // Each type's remaining count is scheduled minus completed, paired with that type's
            // optional value. The done counts below use the completed count with the same optional
            // value.
            questionsWidget.DueContentCounts = new Activities.ContentCounts
            {
                Questions = (dayProgress.ScheduledQuestionsCount - dayProgress.CompletedQuestionsCount, dayProgress.QuestionsOptional),
                Articles = (dayProgress.ScheduledArticlesCount - dayProgress.CompletedArticlesCount, dayProgress.ArticlesOptional),
                Videos = (dayProgress.ScheduledVideosCount - dayProgress.CompletedVideosCount, dayProgress.VideosOptional),
                Cases = (dayProgress.ScheduledCasesCount - dayProgress.CompletedCasesCount, dayProgress.CasesOptional),
                Exams = (dayProgress.ScheduledExamsCount - dayProgress.CompletedExamsCount, dayProgress.ExamsOptional),
            };
            questionsWidget.DoneContentCounts = new Activities.ContentCounts
            {
                Questions = (dayProgress.CompletedQuestionsCount, dayProgress.QuestionsOptional),
                Articles = (dayProgress.CompletedArticlesCount, dayProgress.ArticlesOptional),
                Videos = (dayProgress.CompletedVideosCount, dayProgress.VideosOptional),
                Cases = (dayProgress.CompletedCasesCount, dayProgress.CasesOptional),
                Exams = (dayProgress.CompletedExamsCount, dayProgress.ExamsOptional),
            };
            questionsWidget.MarkUpdated();
            Questions = questionsWidget;
        }

        /// <summary>
        /// The conference tree is built once per call, so call it again after Load or after changes
        /// to ConferenceModel.
        /// </summary>
        public ConferenceLayout BuildConferenceLayout()
        {
            return new ConferenceLayout(this)
            {
                Tree = BuildConferenceTree()
            };
        }

        /// <summary>
        /// Returns an empty tree before Load. Every ConferenceModel item becomes an expanded
        /// top-level node whose NodeType comes from the item, which ConferenceLayout.NavigateTo
        /// switches on. Items that implement ITreeExpandableNode get exactly one level of expanded
        /// children.
        /// </summary>
        private Tree BuildConferenceTree()
        {
            if (data == null) return new Tree();

            var tree = new Tree();
            foreach (var item in ConferenceModel.Items)
            {
                var node = new Node
                {
                    Data = item,
                    NodeType = item.NodeType,
                    Expanded = true
                };

                if (item is ITreeExpandableNode expandable)
                {
                    foreach (var inner in expandable.Items)
                    {
                        var inode = new Node()
                        {
                            Data = inner,
                            Expanded = true,
                            NodeType = inner.NodeType
                        };
                        node.Children.Add(inode);
                    }
                }

                tree.Children.Add(node);
            }

            return tree;
        }

        /// <summary>
        /// The exam callback sets IsBusy and resolves the test code into a navigation item through
        /// QBank.TestRunOrView. It pushes that item, or handles the error, once this view model is
        /// active. IsBusy is cleared in Finally on both outcomes.
        /// </summary>
        public DayLayout BuildLayout(bool includeSummary = false)
        {
            return new DayLayout
            {
                Tree = BuildTree(includeSummary),
                OnNavigateToExam = testcode =>
                {
                    IsBusy = true;
                    QBank.TestRunOrView.Resolve(testcode)
                        .ToObservable()
                        .ObserveOn(Schedulers.UI)
                        .Finally(() =>
                        {
                            IsBusy = false;
                        })
                        .Subscribe(navItem =>
                        {
                            WhenBecomeActive(() => { _navigation.Push(navItem); }, runOnce: true);
                        }, error =>
                        {
                            WhenBecomeActive(() => { ExceptionHandler.Handle(error); }, runOnce: true);
                        });
                }
            };
        }

        /// <summary>
        /// Returns an empty tree before Load. An optional Summary node comes first. Then each
        /// non-empty list gets one expanded step group, in a fixed order: topics, techniques,
        /// articles, videos, cases, exams, links. Step numbers count only the non-empty groups, so
        /// a day with only topics and videos shows STEP 1 and STEP 2.
        /// </summary>
        private Tree BuildTree(bool includeSummary)
        {
            if (data == null) return new Tree();

            var tree = new Tree();

            if (includeSummary)
            {
                var inode = new Node
                {
                    NodeType = DayLayout.Summary,
                    Data = Summary
                };
                tree.Children.Add(inode);
            }

            var step = 0;

            if (topics.Count > 0)
            {
                step = step + 1;

                var topicsCount = topics.Count;
                // Topics with 4, 0 and 2 questions give "STEP 1: Topics (3) & Questions (6)". With
                // no questions, the second half of the title is left out.
                var questionCount = topics.Sum(x => x.QuestionsCount);

                var group = new Node
                {
                    NodeType = DayLayout.StepHeader,
                    Expanded = true,
                    Data = new Step
                    {
                        Title = questionCount > 0 ?
                            $"STEP {step}: Topics ({topicsCount}) & Questions ({questionCount})" :
                            $"STEP {step}: Topics ({topicsCount})"
                    }
                };
                foreach (var item in topics)
                {
                    group.Children.Add(new Node
                    {
                        NodeType = DayLayout.Topic,
                        Data = item
                    });
                }

                tree.Children.Add(group);
            }

            if (techniques.Count > 0)
            {
                step = step + 1;
                var techniquesCount = techniques.Count;

                var group = new Node
                {
                    NodeType = DayLayout.StepHeader,
                    Expanded = true,
                    Data = new Step
                    {
                        Title = $"STEP {step}: Techniques ({techniquesCount})"
                    }
                };
                foreach (var item in techniques)
                {
                    group.Children.Add(new Node
                    {
                        NodeType = DayLayout.Technique,
                        Data = item
                    });
                }

                tree.Children.Add(group);
            }

            if (articles.Count > 0)
            {
                step = step + 1;
                var articlesCount = articles.Count;

                var group = new Node
                {
                    NodeType = DayLayout.StepHeader,
                    Expanded = true,
                    Data = new Step
                    {
                        Title = $"STEP {step}: Articles ({articlesCount})"
                    }
                };
                foreach (var item in articles)
                {
                    group.Children.Add(new Node
                    {
                        NodeType = DayLayout.Article,
                        Data = item
                    });
                }

                tree.Children.Add(group);
            }

            if (videos.Count > 0)
            {
                step = step + 1;
                var videosCount = videos.Count;

                var group = new Node
                {
                    NodeType = DayLayout.StepHeader,
                    Expanded = true,
                    Data = new Step
                    {
                        Title = $"STEP {step}: Videos ({videosCount})"
                    }
                };
                foreach (var item in videos)
                {
                    group.Children.Add(new Node
                    {
                        NodeType = DayLayout.Video,
                        Data = item
                    });
                }

                tree.Children.Add(group);
            }

            if (cases.Count > 0)
            {
                step = step + 1;
                var casesCount = cases.Count;

                var group = new Node
                {
                    NodeType = DayLayout.StepHeader,
                    Expanded = true,
                    Data = new Step
                    {
                        Title = $"STEP {step}: Cases ({casesCount})"
                    }
                };
                foreach (var item in cases)
                {
                    group.Children.Add(new Node
                    {
                        NodeType = DayLayout.Case,
                        Data = item
                    });
                }

                tree.Children.Add(group);
            }

            // Exam nodes carry UserTestRunBrief data, so DayLayout.NavigateTo sends them through
            // OnNavigateToExam rather than the navigation service.
            if (exams.Count > 0)
            {
                step = step + 1;

                var examsCount = exams.Count;

                var group = new Node
                {
                    NodeType = DayLayout.StepHeader,
                    Expanded = true,
                    Data = new Step
                    {
                        Title = $"STEP {step}: Exams ({examsCount})"
                    }
                };
                foreach (var item in exams)
                {
                    group.Children.Add(new Node
                    {
                        NodeType = DayLayout.Test,
                        Data = item
                    });
                }

                tree.Children.Add(group);
            }


            if (links.Count > 0)
            {
                step = step + 1;

                var linksCount = links.Count;

                var group = new Node
                {
                    NodeType = DayLayout.StepHeader,
                    Expanded = true,
                    Data = new Step
                    {
                        Title = $"STEP {step}: External Links ({linksCount})"
                    }
                };
                foreach (var item in links)
                {
                    group.Children.Add(new Node
                    {
                        NodeType = DayLayout.Link,
                        Data = item
                    });
                }

                tree.Children.Add(group);
            }

            return tree;
        }

        /// <summary>
        /// Set by Initialize and null until then. Load, DayDate, DaysCount and RefreshProgress all
        /// read it.
        /// </summary>
        private UserStudyPlanInfo plan;

        /// <summary>
        /// Null until Load completes. It drives IsLoaded, HasConferences, the tree builders and the
        /// link choices in the take operations.
        /// </summary>
        private UserDayStudy data;

        private int total = 0;
        private int completion = 0;

        private bool _isBusy;

        /// <summary>
        /// These lists are null until Load fills them. ConsumeDayProgress writes progress into
        /// their items, and BuildTree turns them into nodes.
        /// </summary>
        private List<DayTopic> topics;
        private List<DayTechnique> techniques;
        private List<DayArticle> articles;
        private List<DayVideo> videos;
        private List<DayCase> cases;
        private List<UserTestRunBrief> exams;
        private List<DayLink> links;

        private bool _isCustomStudyPlan;

        private int _passGroupId;
        private int _selectedTypeIndex;
        /// <summary>
        /// The last progress request, checked by RefreshProgress so refreshes never overlap.
        /// </summary>
        private Task refresh;
        private bool progressRefreshing;
        private (Counts Activities, Counts Questions, Counts Cards) scheduled;
        private bool _openReading;
        private readonly IApiService api;
        private readonly INavigationService _navigation;
        private readonly IRemoteDocuments _documents;
        private readonly IQBankService _qBankService;
        /// <summary>
        /// Created by Load and reused by every progress refresh. Cards and Questions expose these
        /// same instances.
        /// </summary>
        private Activities cardsWidget;
        private Activities questionsWidget;

        /// <summary>
        /// Only stores the values. It loads nothing and leaves earlier `data` in place.
        /// </summary>
        public void Initialize(Params parameters)
        {
            plan = parameters.Plan;
            DayNumber = parameters.Day;
            _isCustomStudyPlan = parameters.IsCustomStudyPlan;
            _passGroupId = parameters.PassGroupId;

            _openReading = parameters.Reading;
        }

        /// <summary>
        /// The cast throws InvalidCastException when the argument is not a Params.
        /// </summary>
        public void Initialize(object parameters)
        {
            Initialize((Params)parameters);
        }
    }
}
