/*
 * Stand-in for Hnc.Util.OSUtil of the frame library (Hnc.Util.dll): operating-system helpers a
 * program calls before its frame exists. The window-message filter goes to user32; the command
 * line of a second instance is handed to the running one in a named memory-mapped file.
 */
using System;
using System.Runtime.InteropServices;
using HCommon.Util;

namespace Hnc.Util
{
    public static class OSUtil
    {
        private const uint MSGFLT_ADD = 1;

        [DllImport("user32.dll")]
        private static extern bool ChangeWindowMessageFilter(uint message, uint flag);

        /// <summary>
        /// Lets the message through the UIPI filter, so a process of another integrity level can
        /// post it, and returns the message.
        /// </summary>
        public static uint AddUACWindowMessageFilter(uint message)
        {
            try
            {
                ChangeWindowMessageFilter(message, MSGFLT_ADD);
            }
            catch (Exception)
            {
                // no user32 (not Windows): the message still works inside one integrity level
            }
            return message;
        }

        /// <summary>
        /// Writes the command line into the memory-mapped file "{app}_{version}_{threadId}", which
        /// the running instance opens when it gets the thread id with its open message.
        /// </summary>
        public static void CreateOpenMemoryMappedFile(string appName, string versionName, string[] commandline, ref long threadId)
        {
            SharedMemory.Write(appName + "_" + versionName + "_" + threadId, string.Join("\n", commandline));
        }
    }
}
