/*
 * Pages through one user's public comments. The paged collection is built in the constructor, and
 * its loader reads the user link that Initialize stores, so Initialize must run before any loading
 * starts. The members in the pagination region only forward to that collection. Picking a comment
 * navigates to its target when it has one.
 */
using Nornetix.Core.BusinessLogic.Comments;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Common;
using Microsoft.Toolkit.Mvvm.Input;
using System.Windows.Input;

namespace Nornetix.Core.Presentation.Comments;

public class UserPublicCommentsViewModel : ViewModel, Analytics.ITrackable, IHasInitializer<ObjectLink>
{
  public const int DefuaultChunkSize = 10;
  private ObjectLink _user;

  private readonly InfiniteCollectionEx<UserPublicComment> _collection;
  private ICommentsService _service;

  private InfiniteCollectionEx<UserPublicComment> Collection
  {
    get
    {
      if (_collection == null)
        throw new InvalidOperationException("");

      return _collection;
    }
  }

  public UserPublicCommentsViewModel(
      ICommentsService service,
      INavigationService navigation)
  {
    _service = service;
    // The loader reads _user when each page is requested, not at construction, so it sees the
    // value from Initialize; pages hold 20 items.
    _collection = InfiniteCollection.PagedEx<UserPublicComment>(
        (options, ct) => _service.GetUserPublicComments(_user, options, ct),
        chunkSize: 20);

    ShowComment = new RelayCommand<UserPublicComment>(comment =>
    {
      // Comments without a target are ignored when picked.
      if (comment.Target != null)
        navigation.ShowItem(comment.Target.ToContentId());
    });
  }

  public ICommand ShowComment { get; }

  public Infrastructure.Analytics.Screen GetScreenInfo() => new()
  {
    Name = Infrastructure.Resources.Analytics.UserPublicComments
  };

  public void Initialize(ObjectLink parameters) => _user = parameters;

  /// <summary>
  /// Casts the untyped argument, so anything other than an ObjectLink throws an
  /// InvalidCastException.
  /// </summary>
  public void Initialize(object parameters) => Initialize((ObjectLink)parameters);

  #region Offline pagination implementation

  public IDynamicCollection<UserPublicComment> Comments => Collection.Items;

  public IAsyncOperation LoadMore => Collection.LoadMore;

  public IAsyncOperation Refresh => Collection.Refresh;

  public IValueContainer<int?> Total => Collection.Total;

  /// <summary>
  /// Subscribers are attached straight to the collection's own event, so they are raised by it
  /// directly.
  /// </summary>
  public event EventHandler EndReached
  {
    add => Collection.EndReached += value;
    remove => Collection.EndReached -= value;
  }

  public void TriggerLoadingIfNeeded() => Collection.TriggerLoadingIfNeeded();
  public void StopLoading() => Collection.StopLoading();

  public InfiniteCollectionEx<UserPublicComment> AsInfiniteCollection() => Collection;

  #endregion
}
