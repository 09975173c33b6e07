/*
 * Stand-in for CefSharp's process-wide entry point and settings (CefSharp.Core): Cef.Initialize keeps the
 * custom schemes the settings register, and the browsers of the process take their scheme handler factories from them.
 */
using System;
using System.Collections.Generic;

namespace CefSharp
{
    public class CefCustomScheme
    {
        public string SchemeName { get; set; }
        public ISchemeHandlerFactory SchemeHandlerFactory { get; set; }
    }

    public class CefSettings
    {
        private readonly List<CefCustomScheme> m_Schemes = new List<CefCustomScheme>();

        public IEnumerable<CefCustomScheme> CefCustomSchemes
        {
            get { return m_Schemes; }
        }

        public void RegisterScheme(CefCustomScheme scheme)
        {
            m_Schemes.Add(scheme);
        }
    }

    public static class Cef
    {
        private static readonly List<CefCustomScheme> s_Schemes = new List<CefCustomScheme>();

        public static bool IsInitialized { get; private set; }

        public static bool Initialize(CefSettings settings)
        {
            if (IsInitialized)
                throw new InvalidOperationException("Cef can only be initialized once per process.");
            s_Schemes.AddRange(settings.CefCustomSchemes);
            IsInitialized = true;
            // This stub returns true whenever it does not throw, whereas CefSharp's Initialize
            // returns false when CEF fails to start.
            return true;
        }

        internal static ISchemeHandlerFactory FindSchemeHandlerFactory(Uri uri)
        {
            foreach (CefCustomScheme scheme in s_Schemes)
            {
                if (string.Equals(scheme.SchemeName, uri.Scheme, StringComparison.OrdinalIgnoreCase))
                    return scheme.SchemeHandlerFactory;
            }
            return null;
        }
    }
}
