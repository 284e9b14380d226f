/*
 * Loads the sharing groups for the case being posted and exposes them as a data source with
 * loading status. The constructor starts the fetch without awaiting it, and the busy subject
 * follows the loader. On success Items is replaced and DataLoaded emits the source with true.
 * DataLoaded starts with false, so early subscribers see the not-loaded state. If the fetch
 * throws, the success emission is never reached.
 */
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class SharingGroupsDataSource: IDataSource<SharingGroup>, IDisposable, ILoadable
{
    public SharingGroup Undefined { get; } = SharingGroup.Undefined;

    /// <summary>
    /// Stays empty until the fetch completes.
    /// </summary>
    public SharingGroup[] Items { get; set; } = Array.Empty<SharingGroup>();

    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
    private readonly IPostingCase postingCase;

    private readonly BehaviorSubject<bool> isBusy = new(false);
    private readonly BehaviorSubject<(SharingGroupsDataSource Data, bool IsSuccessfullyLoaded)> dataLoaded;

    public SharingGroupsDataSource(IPostingCase postingCase)
    {
        this.postingCase = postingCase;
        dataLoaded = new BehaviorSubject<(SharingGroupsDataSource Data, bool IsSuccessfullyLoaded)>((this, false));
        // Fire-and-forget: the constructor returns before the groups arrive.
        LoadData();
    }

    private void LoadData()
    {
        IAsyncMethod.Create(async ct =>
            {
                await postingCase.RelatedGroups.Fetch().InvokeAsync();

                Items = postingCase.RelatedGroups.Groups.Select(x => new SharingGroup(x)).ToArray();
                
                // Emitted after Items is assigned, so subscribers reading Data.Items see the new
                // groups.
                dataLoaded.OnNext((this, true));
            })
            .ShowLoader(isBusy)
            .FailSafe()
            .WithLogging(logger)
            .InvokeAsync();
    }
    
    public void Dispose()
    {
        
    }

    #region ILoadable

    public IObservable<bool> IsBusy => isBusy;
    public IObservable<(SharingGroupsDataSource Data, bool IsSuccessfullyLoaded)> DataLoaded => dataLoaded;

    #endregion
}
