/*
 * Contract for an asynchronous action that runs through Execute and can be stopped through Cancel.
 */
using System.Threading.Tasks;

namespace Nornetix.CrossCutting;

public interface ICancelableAction
{
    Task Execute();
    void Cancel();
}
