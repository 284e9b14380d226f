/*
 * Shows a paged list of case briefs, twenty per page, filtered by one criteria object that the
 * paging callback reads on every fetch. Initializers, the Speciality and Mode properties,
 * UpdateCriteria and SetPayload all change that object and reset the list. Property and update
 * changes also request the first page at once, while initializers leave loading to OnStart.
 * GetPayload and SetPayload carry the criteria between instances, and ShowCase navigates to the
 * case at a list position.
 */
using System;

using Nornetix.Core.BusinessLogic.Cases;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;

using MvvmLight = GalaSoft.MvvmLight.ViewModelBase;



namespace Nornetix.Core.Presentation.Cases;



public class CaseDashboardViewModel : ViewModel, IHasInitializer<ObjectLink>, ITrackable, IHasTypedPayload
{
  private readonly ICasesService _service;
  private readonly INavigationService _navigation;
  private readonly CaseSearchCriteria _criteria = new();

  public ContentOrder[] Modes { get; } = new [] { ContentOrder.Recent, ContentOrder.Popular };

  public CaseDashboardViewModel(ICasesService service, INavigationService navigation)
  {
    _service = service;
    _navigation = navigation;

    Cases = InfiniteCollection.PagedEx<CaseBrief>(
      chunk: async (options, ct) => await _service.GetCases(_criteria, options, ct),
      chunkSize: 20);
  }

  public void Initialize(ObjectLink speciality)
  {
    Initialize(critiria =>
    {
      critiria.Speciality = speciality.Id;
    });
  }

  public void Initialize(Object parameters)
  {
    Initialize((ObjectLink)parameters);
  }

  /// <summary>
  /// Applies the setup and clears loaded pages but does not load; loading waits for OnStart or a
  /// later LoadMore.
  /// </summary>
  void Initialize(Action<CaseSearchCriteria> setup)
  {
    if (setup is not null)
    {
      setup(_criteria);
      Cases.Reset();
    }
  }

  /// <summary>
  /// Copies the six fields into the existing object instead of replacing it, because _criteria is
  /// readonly and the paging callback reads that same object. A null argument changes nothing.
  /// </summary>
  void Initialize(CaseSearchCriteria criteria)
  {
    if (criteria is object)
    {
      _criteria.Query = criteria.Query;
      _criteria.Topic = criteria.Topic;
      _criteria.Author = criteria.Author;
      _criteria.Category = criteria.Category;
      _criteria.Order = criteria.Order;
      _criteria.Speciality = criteria.Speciality;
      Cases.Reset();
    }
  }

  protected override void OnStart() => Cases.TriggerLoadingIfNeeded();

  public String Speciality
  {
    get => _criteria.Speciality;
    set
    {
      if (_criteria.Speciality != value)
      {
        _criteria.Speciality = value;
        CriteriaChanged();
      }
    }
  }

  public ContentOrder Mode
  {
    get => _criteria.Order;
    set
    {
      if (_criteria.Order != value)
      {
        _criteria.Order = value;
        CriteriaChanged();
      }
    }
  }

  public void UpdateCriteria(Action<CaseSearchCriteria> update)
  {
    if (update is not null)
    {
      update(_criteria);
      CriteriaChanged();
    }
  }

  /// <summary>
  /// Reset alone would leave the list empty, so executing LoadMore right after it fetches the first
  /// page under the new criteria.
  /// </summary>
  private void CriteriaChanged()
  {
    Cases.Reset();
    Cases.LoadMore.Execute();
  }

  public InfiniteCollectionEx<CaseBrief> Cases { get; private set; }

  public void ShowCase(Int32 index)
  {
    var caseLink = Cases.Items[index].GetLink();

    _navigation.ShowCase(caseLink);
  }

  public Screen GetScreenInfo() => ScreenBuilder.CasesDashboard(this);

  /// <summary>
  /// Returns the live criteria object, not a copy, so later changes to this view model also show in
  /// the payload.
  /// </summary>
  public IPayload GetPayload()
  {
    return new Payload
    {
      Criteria = _criteria
    };
  }

  public void SetPayload(IPayload payload)
  {
    var load = (Payload)payload;

    Initialize(load.Criteria);
  }

  private class Payload : IPayload

  {
    public CaseSearchCriteria Criteria { get; set; }
  }
}
