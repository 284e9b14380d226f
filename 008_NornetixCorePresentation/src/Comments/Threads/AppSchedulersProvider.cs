/*
 * Hands out the app-wide schedulers held by App.
 */
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class AppSchedulersProvider : ISchedulersProvider
{
  public ISchedulers Schedulers => App.Schedulers;
}
