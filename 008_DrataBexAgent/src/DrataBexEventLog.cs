/*
 * Writes each log message as one console line: local time to the millisecond, the level in
 * brackets, then the text. Fatal, Debug and Info differ only in the level word.
 */
using System;

namespace DrataBex.Agent
{
    public static class DrataBexEventLog
    {
        public static void Fatal(string message)
        {
            Write("Fatal", message);
        }

        public static void Debug(string message)
        {
            Write("Debug", message);
        }

        public static void Info(string message)
        {
            Write("Info", message);
        }

        private static void Write(string level, string message)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " [" + level + "] " + message);
        }
    }
}
