/*
 * Stand-in for CefSharp's handler, request and frame types (CefSharp): the interfaces the browser calls back through,
 * and ResourceHandler, which answers a request with a text and its MIME type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CefSharp
{
    /// <summary>
    /// Only RawKeyDown is declared here, while CefSharp's KeyType also has KeyDown, KeyUp and Char.
    /// </summary>
    public enum KeyType
    {
        RawKeyDown
    }

    /// <summary>
    /// The flag values match CefSharp's, but this stub leaves out the others, such as CapsLockOn
    /// and the mouse-button flags.
    /// </summary>
    [Flags]
    public enum CefEventFlags : uint
    {
        None = 0,
        ShiftDown = 1 << 1,
        ControlDown = 1 << 2,
        AltDown = 1 << 3
    }

    public interface IRequest
    {
        string Url { get; }
    }

    public interface IFrame
    {
        bool IsMain { get; }
        void ExecuteJavaScriptAsync(string code, string scriptUrl);
    }

    public interface IBrowserHost
    {
        void ShowDevTools();
    }

    public interface IBrowser
    {
        IFrame MainFrame { get; }
        IBrowserHost GetHost();
    }

    public interface IWebBrowser
    {
        IKeyboardHandler KeyboardHandler { get; set; }
        IBrowser GetBrowser();
    }

    public interface IKeyboardHandler
    {
        bool OnPreKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut);
        bool OnKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey);
    }

    public interface IResourceHandler
    {
        Stream Stream { get; }
        string MimeType { get; }
    }

    public interface ISchemeHandlerFactory
    {
        IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request);
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IFrame frame)
        {
            Frame = frame;
        }

        public IFrame Frame { get; private set; }
    }

    public class ResourceHandler : IResourceHandler
    {
        public const string DefaultMimeType = "text/html";

        private static readonly Dictionary<string, string> s_MimeTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".html", "text/html" }, { ".htm", "text/html" }, { ".js", "application/javascript" }, { ".css", "text/css" },
            { ".json", "application/json" }, { ".png", "image/png" }, { ".svg", "image/svg+xml" }, { ".ico", "image/x-icon" },
            { ".txt", "text/plain" }
        };

        public Stream Stream { get; private set; }
        public string MimeType { get; private set; }

        /// <summary>
        /// This stub maps only nine extensions and gives application/octet-stream for any other,
        /// while CefSharp's own mapping knows far more.
        /// </summary>
        public static string GetMimeType(string extension)
        {
            if (string.IsNullOrEmpty(extension))
                return "application/octet-stream";
            if (!extension.StartsWith("."))
                extension = "." + extension;
            string mimeType;
            return s_MimeTypes.TryGetValue(extension, out mimeType) ? mimeType : "application/octet-stream";
        }

        public static ResourceHandler FromString(string text, string fileExtension = null, bool includePreamble = true, string mimeType = DefaultMimeType)
        {
            if (fileExtension != null)
                mimeType = GetMimeType(fileExtension);
            var encoding = new UTF8Encoding(includePreamble);
            var stream = new MemoryStream();
            stream.Write(encoding.GetPreamble(), 0, encoding.GetPreamble().Length);
            byte[] bytes = encoding.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
            stream.Position = 0;
            return new ResourceHandler { Stream = stream, MimeType = mimeType };
        }
    }
}
