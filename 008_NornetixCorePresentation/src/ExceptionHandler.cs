/*
 * Handles exceptions in one place. Service exceptions, whether thrown directly or inside an
 * aggregate, are routed by subtype: to the login screen, ignored, to the outdated-app screen, or
 * shown as a localized alert through ErrorPresenter. Any other exception is rethrown.
 * ErrorPresenter is a static field and has to be assigned before any alert or not-implemented
 * message is shown.
 */
using System;
using System.Runtime.ExceptionServices;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation
{
    public static class ExceptionHandler
    {
        /// <summary>
        /// Shared by both alert paths; it is null until something assigns it.
        /// </summary>
        public static IAlertPresenter ErrorPresenter;
        
        public static void ShowNotImplementedError()
        {
            ErrorPresenter.ShowMessage(Localizer.Localize("Feature_Is_Comming_Soon"));
        }
        
        public static void Handle(Exception e, bool needShowErrorMessage = true)
        {
            if (e is ServiceException exception)
            {
                HandleServiceException(exception, needShowErrorMessage);
                return;
            }

            if (e is AggregateException aggregateException)
            {
                HandleAggregateException(aggregateException, needShowErrorMessage);
                return;
            }
            
            // ExceptionDispatchInfo rethrows the exception with its original stack trace instead
            // of starting a new one here.
            ExceptionDispatchInfo.Capture(e).Throw();
        }
        
        private static void HandleAggregateException(AggregateException exception, bool needShowErrorMessage)
        {
            // Flatten unwraps nested aggregates. Handle runs the predicate on every inner
            // exception, then throws a new AggregateException holding those that returned false,
            // so non-service errors still escape after the service ones are handled.
            exception.Flatten().Handle(ex =>
            {
                if (ex is ServiceException serviceException)
                {
                    HandleServiceException(serviceException, needShowErrorMessage);
                    return true;
                }
                
                return false;
            });
        }
        
        private static void HandleServiceException(ServiceException e, bool needShowErrorMessage = true)
        {
            if (e is AuthenticationException authenticationException)
            {
                // Login, cancellation and the outdated-app screen ignore needShowErrorMessage;
                // only the alert path honours it.
                HandleAuthenticationException(authenticationException);
            }
            else if (e is RequestCanceledException)
            {
                // A cancelled request shows nothing, even when an error message was requested.
                return;
            }
            else if (e is DeprecatedClientException)
            {
                ObjectFactory.Instance.Get<INavigationService>().ShowOutdatedAppScreen();
            }
            else
            {
                HandleCommonServiceException(e, needShowErrorMessage);
            }
        }
        
        private static void HandleAuthenticationException(AuthenticationException e)
        {
            ObjectFactory.Instance.Get<INavigationService>().ShowLogin();
        }
        
        private static void HandleCommonServiceException(ServiceException e, bool needShowErrorMessage = true)
        {
            if (needShowErrorMessage)
            {
                var errorMessage = GetErrorMessage(e);
                ErrorPresenter.ShowMessage(errorMessage);
            }
        }

        private static string GetErrorMessage(ServiceException e)
        {
            // Checked first: well-known errors show the server's own message, and fall back to the
            // generic text when that message is empty.
            if (e is WellKnownServiceException)
            {
                return string.IsNullOrEmpty(e.Message) ? Localizer.Localize("General_Exception") : e.Message;
            }

            // The exact type is compared, so a subclass of ResponseTimeoutException gets the
            // general service message instead of the timeout text.
            if (e.GetType() == typeof(ResponseTimeoutException))
            {
                return Localizer.Localize("Response_Time_Out");
            }

            return Localizer.Localize("General_Service_Exception");
        }
    }
}
