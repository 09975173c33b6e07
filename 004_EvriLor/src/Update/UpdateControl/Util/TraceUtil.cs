/*
 * Writes a trace line; without arguments the text isn't passed through string.Format, so literal
 * braces are safe.
 */
using System.Diagnostics;

namespace EvriLor.Update.UpdateControl.Util
{
    public class TraceUtil
    {
        public static void OutLine(string format, params object[] args)
        {
            Trace.WriteLine(args.Length == 0 ? format : string.Format(format, args));
        }
    }
}
