/*
 * Loads specialities once through the subclass's DoLoad and turns each one into a SpecialtyItem.
 * Each item gets empty MedicalKnowledge and PatientCare parts only for the kinds of pass-peak info
 * that are available. While the screen is started, every item is subscribed to the data provider's
 * stream, and updates are applied on the UI scheduler. OnStart creates a fresh subscription
 * container and OnStop disposes it, so a stop followed by a start subscribes again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.PassPeak;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.PassPeak;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Common;

public abstract class SelectSpecialityViewModel : ViewModel, IScreen, ISpecialtySelection, ITitleProvider
{
    private CompositeDisposable? _subscriptions;

    private readonly List<BusinessLogic.Speciality> _specialities = new List<BusinessLogic.Speciality>() { };
    private readonly List<SpecialtyItem> _items = new List<SpecialtyItem>() { };

    public abstract ContentArea ContentArea { get; }
    protected abstract void OnSelect(BusinessLogic.Speciality speciality);

    protected abstract Task<IEnumerable<BusinessLogic.Speciality>> DoLoad(CancellationToken ct);
    public abstract Screen GetScreenInfo();

    public PassPeakInfo MedicalKnowledgeInfo { get; } = PassPeakInfo.Default();
    public PassPeakInfo PatientCareInfo { get; } = PassPeakInfo.Default();

    protected SelectSpecialityViewModel()
    {
        // After a successful run, IsLoaded makes later executions return at once, so the data is
        // fetched only once per view model.
        Load = new AsyncOperation(async ct =>
        {
            if (IsLoaded)
                return;

            var specialities = (await DoLoad(ct)).SelfOrEmpty().ToList();
            _specialities.Clear();
            _specialities.AddRange(specialities);

            var items = specialities.Select(x =>
            {
                var specialtyItem = new SpecialtyItem(x);

                if (MedicalKnowledgeInfo.Available)
                {
                    specialtyItem.MedicalKnowledge = new PassPeak.MedicalKnowledge();
                }

                if (PatientCareInfo.Available)
                {
                    specialtyItem.PatientCare = new PassPeak.PatientCare();
                }

                return specialtyItem;
            });
            // AddRange enumerates the lazy Select exactly once, so each SpecialtyItem is created
            // once and is the same object that gets subscribed below.
            _items.Clear();
            _items.AddRange(items);

            // This relies on _subscriptions, which OnStart creates before it triggers Load.
            GetAndWatchPassPeakData();

            IsLoaded = true;
            OnPropertyChanged(nameof(IsLoaded));
        });
    }

    private bool HasPassPeakData => MedicalKnowledgeInfo.Available || PatientCareInfo.Available;

    public bool IsLoaded { get; private set; }
    public IAsyncOperation Load { get; }

    /// <summary>
    /// An index outside the list is ignored and no selection happens.
    /// </summary>
    public void Selected(int index)
    {
        if (index >= 0 && index < _specialities.Count)
            Selected(_specialities[index]);
    }

    public void Selected(BusinessLogic.Speciality speciality)
    {
        OnSelect(speciality);
    }

    public IList<BusinessLogic.Speciality> Specialities => _specialities;

    public IReadOnlyList<SpecialtyItem> Items => _items;

    public virtual string Title => String.Empty;

    protected virtual ISpecialtyPeakDataProvider? GetDataProvider() => null;

    /// <summary>
    /// When the data is already loaded, only the subscriptions are renewed, because OnStop disposed
    /// the previous ones.
    /// </summary>
    protected override void OnStart()
    {
        _subscriptions = new CompositeDisposable();

        if (!IsLoaded)
            Load.ExecuteIfNotRunning();
        else
            GetAndWatchPassPeakData();
    }

    protected override void OnStop()
    {
        _subscriptions.Dispose();
    }

    /// <summary>
    /// Subscribes to nothing when neither kind of info is available or when the subclass supplies
    /// no provider, which is the default.
    /// </summary>
    private void GetAndWatchPassPeakData()
    {
        if (!HasPassPeakData)
            return;

        var dataProvider = GetDataProvider();

        if (dataProvider == null)
            return;

        foreach (var item in _items)
        {
            // Updates are moved to the UI scheduler, and the null-conditional calls skip parts
            // that were not created for this item.
            var disposable = dataProvider.GetAndWatchData(item.Specialty).ObserveOn(Schedulers.UI)
                .Subscribe(updatedItem =>
                {
                    item.MedicalKnowledge?.Update(updatedItem.MedicalKnowledge);
                    item.PatientCare?.Update(updatedItem.PatientCare);
                });

            _subscriptions.Add(disposable);
        }
    }
}
