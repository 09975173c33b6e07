/*
 * Serves the editor's page, styles and scripts straight from this assembly's manifest resources
 * instead of compiled .resources tables. Each named property asks a lazily created
 * EmbeddedFileResourceManager for the resource with exactly that name and gets its bytes decoded
 * as UTF-8 text. A missing resource yields null. Every overload accepts a culture and ignores it,
 * so there is no localized fallback.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;

namespace ValsaTia.Properties
{
    /// <summary>
    /// The editor's page, scripts and tables. Each is a file under Resources embedded by its name; GetObject gives
    /// its bytes and GetString its UTF-8 text.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Built on the first read of ResourceManager and kept for the life of the process.
        /// </summary>
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new EmbeddedFileResourceManager(typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// The name goes unchanged to GetManifestResourceStream, so it must match the manifest
        /// resource name exactly, including case.
        /// </summary>
        internal static string index
        {
            get { return ResourceManager.GetString("index"); }
        }

        internal static string manifest_1_0_0
        {
            get { return ResourceManager.GetString("manifest_1_0_0"); }
        }

        internal static string app_1_0_0_css
        {
            get { return ResourceManager.GetString("app_1_0_0_css"); }
        }

        internal static string app_1_0_0
        {
            get { return ResourceManager.GetString("app_1_0_0"); }
        }

        internal static string lib_1_0_0
        {
            get { return ResourceManager.GetString("lib_1_0_0"); }
        }

        /// <summary>
        /// These properties differ only in the resource name they ask for; each returns null when
        /// no resource has that name.
        /// </summary>
        internal static string app_0_1_0_0
        {
            get { return ResourceManager.GetString("app_0_1_0_0"); }
        }

        internal static string app_1_1_0_0
        {
            get { return ResourceManager.GetString("app_1_1_0_0"); }
        }

        internal static string app_2_1_0_0
        {
            get { return ResourceManager.GetString("app_2_1_0_0"); }
        }

        internal static string app_3_1_0_0
        {
            get { return ResourceManager.GetString("app_3_1_0_0"); }
        }

        internal static string app_4_1_0_0
        {
            get { return ResourceManager.GetString("app_4_1_0_0"); }
        }

        internal static string app_5_1_0_0
        {
            get { return ResourceManager.GetString("app_5_1_0_0"); }
        }

        internal static string app_6_1_0_0
        {
            get { return ResourceManager.GetString("app_6_1_0_0"); }
        }

        internal static string app_7_1_0_0
        {
            get { return ResourceManager.GetString("app_7_1_0_0"); }
        }

        internal static string app_8_1_0_0
        {
            get { return ResourceManager.GetString("app_8_1_0_0"); }
        }

        internal static string app_9_1_0_0
        {
            get { return ResourceManager.GetString("app_9_1_0_0"); }
        }

        internal static string app_10_1_0_0
        {
            get { return ResourceManager.GetString("app_10_1_0_0"); }
        }

        internal static string app_11_1_0_0
        {
            get { return ResourceManager.GetString("app_11_1_0_0"); }
        }

        internal static string app_12_1_0_0
        {
            get { return ResourceManager.GetString("app_12_1_0_0"); }
        }

        internal static string app_13_1_0_0
        {
            get { return ResourceManager.GetString("app_13_1_0_0"); }
        }

        internal static string app_14_1_0_0
        {
            get { return ResourceManager.GetString("app_14_1_0_0"); }
        }

        internal static string app_15_1_0_0
        {
            get { return ResourceManager.GetString("app_15_1_0_0"); }
        }

        internal static string app_16_1_0_0
        {
            get { return ResourceManager.GetString("app_16_1_0_0"); }
        }

        internal static string app_17_1_0_0
        {
            get { return ResourceManager.GetString("app_17_1_0_0"); }
        }

        /// <summary>
        /// Reads only from the assembly it was given, which for Resources is the assembly that
        /// contains the class.
        /// </summary>
        private class EmbeddedFileResourceManager : ResourceManager
        {
            private readonly Assembly m_Assembly;

            public EmbeddedFileResourceManager(Assembly assembly)
            {
                m_Assembly = assembly;
            }

            /// <summary>
            /// Each call opens the resource again and returns a fresh byte array; null means no
            /// resource of that name exists.
            /// </summary>
            public override object GetObject(string name, CultureInfo culture)
            {
                using (Stream stream = m_Assembly.GetManifestResourceStream(name))
                {
                    if (stream == null)
                        return null;
                    var bytes = new MemoryStream();
                    // CopyTo reads to the end of the stream, so the array holds the whole
                    // resource.
                    stream.CopyTo(bytes);
                    return bytes.ToArray();
                }
            }

            public override object GetObject(string name)
            {
                // The overloads without a culture pass null, which GetObject ignores anyway.
                return GetObject(name, null);
            }

            public override string GetString(string name, CultureInfo culture)
            {
                byte[] bytes = (byte[])GetObject(name, culture);
                // A missing resource stays null instead of reaching the decoder; otherwise the
                // bytes are decoded as UTF-8 whatever culture was asked for.
                return bytes == null ? null : Encoding.UTF8.GetString(bytes);
            }

            public override string GetString(string name)
            {
                return GetString(name, null);
            }
        }
    }
}
