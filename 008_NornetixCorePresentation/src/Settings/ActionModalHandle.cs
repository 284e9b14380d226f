/*
 * Adapts a delegate to IModalHandle, so closing the modal invokes that action with the result.
 */
using System;

namespace Nornetix.Core.Presentation.Settings
{
    public class ActionModalHandle : IModalHandle
    {
        private readonly Action<Object> _action;

        public ActionModalHandle(Action<Object> action)
        {
            _action = action;
        }

        /// <summary>
        /// Wraps a parameterless action; the close result is discarded.
        /// </summary>
        public ActionModalHandle(Action closeAction)
        {
            _action = _ =>
            {
                closeAction();
            };
        }

        public void Close(Object result)
        {
            _action(result);
        }
    }
}
