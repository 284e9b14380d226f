/*
 * Fluent extension methods that wrap an IAsyncMethod or IMethod in a decorator object, one per
 * call, so behaviours such as swallowing failures, logging, loading and error indication or
 * unauthorized handling are composed by chaining. Each call returns a new object built around its
 * receiver, so the last call in a chain yields the outermost object. WithLogging is the exception:
 * it sets the receiver's Logger and returns that same instance.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Comments.Threads.StateModels;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Common.Methods
{
	using System.Reactive.Subjects;
	using Nornetix.Core.Presentation.Cases.PostNewCase;

	using System.Reactive.Linq;
	using Nornetix.Core.Presentation.Common.Network;

	public static class AsyncMethodExtensions
	{
		public static RunOnceIfSuccessAsyncMethod RunOnceIfSuccess(this IAsyncMethod method)
		{
			return new RunOnceIfSuccessAsyncMethod(method);
		}

		public static FailSafeAsyncMethod FailSafe(this IAsyncMethod method)
		{
			return new FailSafeAsyncMethod(method);
		}
		
		/// <summary>
		/// With log, the failures swallowed are written to the logger from ObjectFactory.
		/// </summary>
		public static FailSafeAsyncMethod FailSafe(this IAsyncMethod method, bool log)
		{
			var result = new FailSafeAsyncMethod(method);
			// When log is false the wrapper keeps its default silent logger, so swallowed failures
			// leave no trace.
			return log ? result.WithLogging() : result;
		}

		public static FailSafeMethod FailSafe(this IMethod method)
		{
			return new FailSafeMethod(method);
		}

		public static T WithLogging<T>(this T self, ILogger? logger = null)
			where T : IAsyncMethod, IWithLogger
		{
			// An explicit logger wins; otherwise one is resolved from ObjectFactory at the moment
			// of this call, not when the method later runs.
			self.Logger = logger ?? ObjectFactory.Instance.Get<ILogger>();
			return self;
		}

		public static HandleUnauthorizedAsyncMethod HandleUnauthorized(this IAsyncMethod method, bool needToShowMessage = false)
		{
			// Message display stays off unless asked for, and is set through an initializer after
			// construction.
			return new HandleUnauthorizedAsyncMethod(method) { ShowErrorMessage = needToShowMessage };
		}

		public static IAsyncMethod ToAsyncMethod<T>(this IConnectableObservable<T> self)
		{
			// Invoking the result awaits RunAsync on the connectable observable with the caller's
			// token.
			return IAsyncMethod.Create<T>(async ct => await self.RunAsync(ct));
		}

		public static Task InvokeAsync(this IAsyncMethod method)
        {
            // Overload for callers with no token, so nothing can cancel the call.
            return method.InvokeAsync(CancellationToken.None);
        }

		public static ShowLoaderAsyncMethod ShowLoader(this IAsyncMethod method, ISubject<bool> isBusy)
		{
			return new ShowLoaderAsyncMethod(method, isBusy);
		}

		public static ReportStateAsyncMethod ShowState(this IAsyncMethod method, ISubject<ExecutionState> state)
		{
			return new ReportStateAsyncMethod(method, state);
		}

		/// <summary>
		/// Same name as the ISubject&lt;bool&gt; overload; the argument type decides which wrapper
		/// class is built.
		/// </summary>
		public static SyncWithLoadingAsyncMethod ShowLoader(this IAsyncMethod method, ILoading loading)
		{
			return new SyncWithLoadingAsyncMethod(method, loading);
		}

		public static NotifyLoadingAsyncMethod WithLoadingIndication(this IAsyncMethod method)
		{
			return new NotifyLoadingAsyncMethod(method);
		}

		public static ShowErrorAsyncMethod ShowError(this IAsyncMethod method, ISubject<bool> isError)
		{
			return new ShowErrorAsyncMethod(method, isError);
		}

		public static HandleLoadableViewModelAsyncMethod<T> ShowLoader<T>(
			this IAsyncMethod method,
			ILoadableViewModel<T> vm)
		{
			return new HandleLoadableViewModelAsyncMethod<T>(method, vm);
		}

		public static IAsyncMethod TryToShowLoader(this IAsyncMethod method, ISubject<bool> isBusy)
		{
			// A null subject gives back the method itself, unwrapped, so callers need not check
			// first.
			return isBusy is { } ? new ShowLoaderAsyncMethod(method, isBusy) : method;
		}

		public static LogOperationAsyncMethod Log(this IAsyncMethod method, string message)
		{
			return new LogOperationAsyncMethod(method, message);
		}

		public static LogOperationAsyncMethod Log(this IAsyncMethod method, Func<string> message)
		{
			return new LogOperationAsyncMethod(method, message);
		}

		public static NewTaskMethod NewTask(this IAsyncMethod method)
		{
			return new NewTaskMethod(method);
		}

		public static MethodToNewTaskMethod ToAsync(this IMethod method)
		{
			return new MethodToNewTaskMethod(method);
		}

		public static MeasurePerformanceMethod MeasurePerformance(this IMethod method, ILogger logger)
		{
			return new MeasurePerformanceMethod(method, logger);
		}
	}
}
