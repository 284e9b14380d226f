/*
 * Shared contracts for asynchronous work and data containers: operations that can be run,
 * cancelled and observed through a state and separate events, and observable lists and value
 * containers. They also cover chunked loading, where a delegate fetches one chunk per TakeOptions
 * and an engine supplies first and next options, takes each TakeResult and reports whether more
 * remain. Further contracts handle persisted values and sets, screen initialization and payloads,
 * specialty selection, a generic state machine and validation settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Common;

using Nornetix.Core.Presentation.Common.ListOfSteps;

/// <summary>
/// Loads one chunk described by TakeOptions, cancellable by the token, and returns it as a
/// TakeResult&lt;T&gt;.
/// </summary>
public delegate Task<TakeResult<T>> ChunkLoadingDelegate<T>(TakeOptions options, System.Threading.CancellationToken ct);
public delegate void CollectionChangeEventHandler(object sender,CollectionChangeEventArgs e);
/// <summary>
/// T is contravariant, so a handler for a base type can be used where a handler for a derived type
/// is expected.
/// </summary>
public delegate void ValueChanged<in T>(object sender, T value);
public delegate Task ValueSyncCallback<T>(T value, System.Threading.CancellationToken ct);
public enum CollectionChangeType
{
    Insert,
    Remove, 
    Clear,
    Load,
    Modified,
    WillRemove,
    WillClear
}
/// <summary>
/// Undefined is first, so default(DynamicValueState) is Undefined.
/// </summary>
public enum DynamicValueState
{
    Undefined, 
    Loading, 
    Ready, 
    Unavailable
}


/// <summary>
/// Runnable, cancellable operation that also carries the state and events of IAsyncOperationInfo
/// and raises property change notifications.
/// </summary>
public interface IAsyncOperation : IAsyncOperationInfo, INotifyPropertyChanged
{
    Task Run(bool throwOnError = false);
    void Cancel();
}
/// <summary>
/// ICommand that exposes the read-only info of the operation behind it.
/// </summary>
public interface IAsyncOperationCommand : System.Windows.Input.ICommand
{
    IAsyncOperationInfo Operation { get; }
}
/// <summary>
/// Read-only view of an operation: a running flag container, an exception, a state, and separate
/// events for start, done, fail, end and state change.
/// </summary>
public interface IAsyncOperationInfo
{
    IValueContainer<bool> IsRunning { get; }
    Exception Exception { get; }
    AsyncOperationState State { get; }
    event EventHandler Start;
    event EventHandler Done;
    event EventHandler<Exception> Fail;
    event EventHandler<AsyncOperationArgs> End;
    event EventHandler StateChanged;
}
public interface ICollectionChangeEventTrigger
{
    event EventHandler<CollectionChangeEventArgs> Changed;
}
/// <summary>
/// List that raises Changed events and property notifications, and can find an index by predicate.
/// </summary>
public interface IDynamicCollection<T> : IList<T>, ICollectionChangeEventTrigger, INotifyPropertyChanged { int FindIndex(Predicate<T> match); }
/// <summary>
/// Holds a DynamicValue&lt;T&gt; and raises Changed and property notifications.
/// </summary>
public interface IDynamicValueContainer<T> : INotifyPropertyChanged
{
    event EventHandler Changed;
    DynamicValue<T> Value { get; }
}
public interface IHasInitializer { void Initialize(object parameters); }
/// <summary>
/// Typed navigation parameters; the untyped Initialize casts and hands on.
/// </summary>
public interface IHasInitializer<in T> : IHasInitializer
{
    void Initialize(T parameters);
    /// <summary>
    /// Default implementation: a parameter of the wrong type makes the cast throw
    /// InvalidCastException, and a null throws when T is a non-nullable value type.
    /// </summary>
    void IHasInitializer.Initialize(object parameters) => Initialize((T)parameters);
}
/// <summary>
/// Marked obsolete without a message; IHasTypedPayload below carries payloads as IPayload rather
/// than object.
/// </summary>
[System.Obsolete]
public interface IHasPayload { object GetPayload(); void SetPayload(object payload); Type PayloadType { get; } }
/// <summary>
/// Saved state of a screen, handed back to it through IHasTypedPayload.SetPayload.
/// </summary>
public interface IPayload { }
public interface IHasTypedPayload
{
    IPayload GetPayload();
    void SetPayload(IPayload payload); 
}
/// <summary>
/// Chunked-loading engine: the two TakeOptions calls say what to request first and next,
/// ResultTaken receives each loaded chunk, HasMore tells whether to continue, and Reset is the
/// remaining call.
/// </summary>
public interface IInfiniteCollectionEngine<T>
{
    TakeOptions FirstChunkTakeOptions();
    TakeOptions NextChunkTakeOptions();
    void ResultTaken(TakeResult<T> result);
    bool HasMore();
    void Reset();
}
/// <summary>
/// Incrementally loaded collection whose LoadMore and Refresh are runnable operations; Total holds
/// an optional count, and HasMore, IsEmpty and Count report current state.
/// </summary>
public interface IInfiniteCollectionEx
{
    IValueContainer<int?> Total { get; }
    bool HasMore{get;}
    IAsyncOperation LoadMore { get; }
    IAsyncOperation Refresh { get; }
    bool IsEmpty();
    int Count { get; }
}
public interface IInfiniteCollectionEx<T> : IInfiniteCollectionEx { IDynamicCollection<T> Items { get; } }
/// <summary>
/// Item storage with Append, Set and Clear calls over an observable item list.
/// </summary>
public interface IInfiniteCollectionStore<T>
{
    void Append(IEnumerable<T> items);
    void Set(IEnumerable<T> items);
    void Clear();
    IDynamicCollection<T> Items { get; }
}
/// <summary>
/// Loading here is driven by GetMore, Reset and StopLoading, with start and end events for loading
/// and refresh, instead of the operation objects of IInfiniteCollectionEx.
/// </summary>
[System.Obsolete("Use InfiniteCollectionEx<T> instead")]
public interface IInfiniteCollection<T>
{
    IValueContainer<int?> Total { get; }
    IDynamicCollection<T> Items { get; }
    bool HasMore { get; }
    Task GetMore();
    void Reset();
    bool IsEmpty(); 
    void StopLoading();
    
    public event EventHandler LoadingStarted;
    public event EventHandler LoadingEnded;
    public event EventHandler RefreshStarted;
    public event EventHandler RefreshEnded;
}
/// <summary>
/// Set of values whose Add and Remove return Tasks, with Contains and direct HashSet access.
/// </summary>
public interface IPersistedValueSet<T>
{
    bool Contains(T value);
    Task Add(T value);
    Task Remove(T value);
    System.Collections.Generic.HashSet<T> Set { get; }
}
/// <summary>
/// Value whose Set returns a Task; its Changed event carries a T and it raises property
/// notifications.
/// </summary>
public interface IPersistedValue<T> : INotifyPropertyChanged
{
    event ValueChanged<T> Changed;
    T Value { get; }
    Task Set(T value);
}
public interface ISpecialtyPeakDataProvider
{
    System.IObservable<Nornetix.Core.Data.PassPeak.SpecialtyItem> GetAndWatchData(Nornetix.Core.BusinessLogic.Speciality specialty);
}

public interface ISpecialtySelection
{
    System.Collections.Generic.IList<Nornetix.Core.BusinessLogic.Speciality> Specialities { get; }
    System.Collections.Generic.IReadOnlyList<SpecialtyItem> Items { get; }
    ContentArea ContentArea { get; }
    PassPeakInfo MedicalKnowledgeInfo { get; }
    PassPeakInfo PatientCareInfo { get; }
}

/// <summary>
/// State machine over a struct; the constraint admits enums and also primitive structs such as int.
/// ChangeTo switches the state, StateChanged streams it and CurrentState reads it.
/// </summary>
public interface IStatesPattern<T> where T : struct, System.IComparable, System.IConvertible, System.IFormattable
{
    void ChangeTo(T state);
    System.IObservable<T> StateChanged { get; }
    T CurrentState { get; }
}
/// <summary>
/// Validation settings backed by a FluentValidation IValidator, with a flag for validating on
/// property change and a per-property check.
/// </summary>
public interface IValidation
{
    bool ValidatePropertyOnChange { get; }
    FluentValidation.IValidator Validator { get; }
    bool CanValidateProperty(string propertyName);
}
/// <summary>
/// Read-write value whose Changed event carries a T; it also raises property notifications.
/// </summary>
public interface IValueContainer<T> : INotifyPropertyChanged
{
    event EventHandler<T> Changed;
    T Value { get; set; }
}
