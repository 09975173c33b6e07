/*
 * Defines the exceptions thrown when the module fails to load, plus a single uninitializer that
 * runs registered cleanup handlers. Handlers are added through AddHandler, and all of them run
 * together when either AppDomain shutdown event fires.
 */
using System;
using System.Collections.Generic;

namespace ModuleLoading
{
    internal class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message) { }

        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Carries the exception that caused the load failure as InnerException and the one raised
    /// while handling it as NestedException.
    /// </summary>
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public Exception NestedException { get; set; }

        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }
    }

    // runs the module's uninitializers, last added first, when the domain unloads or the process exits
    internal sealed class ModuleUninitializer
    {
        /// <summary>
        /// Created on first access to the class, and constructing it subscribes to both shutdown
        /// events.
        /// </summary>
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        private readonly Stack<EventHandler> m_Handlers = new Stack<EventHandler>();

        private ModuleUninitializer()
        {
            AppDomain.CurrentDomain.DomainUnload += SingletonDomainUnload;
            AppDomain.CurrentDomain.ProcessExit += SingletonDomainUnload;
        }

        internal void AddHandler(EventHandler handler)
        {
            lock (m_Handlers)
                m_Handlers.Push(handler);
        }

        /// <summary>
        /// Each handler is popped before it runs, so when both DomainUnload and ProcessExit fire,
        /// the second finds the stack empty and no handler runs twice. The lock stays held during
        /// the calls, and because Monitor locks are reentrant, a handler that calls AddHandler on
        /// the same thread pushes a handler this loop then also runs.
        /// </summary>
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            lock (m_Handlers)
            {
                while (m_Handlers.Count > 0)
                    m_Handlers.Pop()(source, arguments);
            }
        }
    }
}
