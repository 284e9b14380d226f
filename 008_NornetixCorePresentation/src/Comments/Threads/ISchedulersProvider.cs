/*
 * Supplies an ISchedulers instance through a read-only property.
 */
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.Comments.Threads;

public interface ISchedulersProvider
{
    ISchedulers Schedulers { get; }
}
