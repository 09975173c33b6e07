/*
 * Stand-in for the actors of the frame library (Hnc.Frame): an actor runs one command of the
 * program; the frame runs it for a shortcut key.
 */
using System;

namespace Hnc.Frame
{
    public interface IActor
    {
        bool Run(RunEventArgs args);
    }

    public class RunEventArgs : EventArgs
    {
        public RunEventArgs(string command)
        {
            Command = command;
        }

        /// <summary>The shortcut or command that started the actor.</summary>
        public string Command { get; private set; }
    }

    public enum ShortCutMode
    {
        Application
    }
}
