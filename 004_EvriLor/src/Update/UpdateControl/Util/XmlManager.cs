/*
 * Loads one XML document from each cabinet and answers XPath queries against it, keyed by the
 * cabinet's path. addXml extracts the cabinet's root .xml files into a private temp folder, XORs
 * the first one with the key, parses it and stores the result. The getters look the document up
 * under the same path normalization; until addXml has run for a path, or when it failed, they
 * behave as if the document were empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace EvriLor.Update.UpdateControl.Util
{
    // 캐비닛(.cab) 안의 XML 을 읽어 캐비닛 경로별로 둔다.
    // XML 파일은 서버가 준 키로 보호된다: 파일의 각 바이트를 키(UTF-8)의 바이트와 차례로 XOR 한 것.
    // 키가 맞지 않아 읽을 수 없는 XML 은 비어 있는 것으로 본다.
    public class XmlManager
    {
        /// <summary>
        /// Shared by all callers under a lock; a null value marks a cabinet whose XML held nothing
        /// or could not be loaded.
        /// </summary>
        private static readonly Dictionary<string, XmlDocument> s_documents = new Dictionary<string, XmlDocument>(StringComparer.OrdinalIgnoreCase);

        public static void addXml(string cabPath, string key)
        {
            XmlDocument document = null;
            string work = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "xml_" + Guid.NewGuid().ToString("N"));
            try
            {
                CabLib.Extract extract = new CabLib.Extract();
                // The copy filter returns true only for .xml files at the cabinet's root, so files
                // in subfolders and non-XML files are not extracted.
                extract.evBeforeCopyFile += info => info.s_SubFolder.Length == 0 && info.s_File.EndsWith(".xml", StringComparison.OrdinalIgnoreCase);
                extract.ExtractFile(cabPath, work);

                // Only files[0] is read, and Directory.GetFiles returns names in no guaranteed
                // order.
                string[] files = Directory.Exists(work) ? Directory.GetFiles(work, "*.xml") : new string[0];
                if (files.Length > 0)
                {
                    byte[] data = File.ReadAllBytes(files[0]);
                    byte[] k = Encoding.UTF8.GetBytes(key ?? string.Empty);
                    // An empty or null key skips the loop and leaves the bytes as read; otherwise
                    // the key repeats, so with a 3-byte key byte 4 uses k[1].
                    for (int i = 0; k.Length > 0 && i < data.Length; i++)
                    {
                        data[i] ^= k[i % k.Length];
                    }
                    document = new XmlDocument();
                    using (MemoryStream stream = new MemoryStream(data))
                    {
                        document.Load(stream);
                    }
                }
            }
            catch (Exception e)
            {
                // A failure in extraction, reading or parsing stores null rather than a
                // half-loaded document.
                document = null;
                TraceUtil.OutLine("XmlManager.addXml({0}): {1}", cabPath, e.Message);
            }
            finally
            {
                if (Directory.Exists(work))
                    Directory.Delete(work, true);
            }

            lock (s_documents)
            {
                // A later call for the same path replaces the earlier entry.
                s_documents[Key(cabPath)] = document;
            }
        }

        public static XmlNode getNode(string xpath, string cabPath)
        {
            XmlDocument document = Get(cabPath);
            return document == null ? null : document.SelectSingleNode(xpath);
        }

        public static XmlNodeList getNodes(string xpath, string cabPath)
        {
            XmlDocument document = Get(cabPath);
            // Querying an empty document gives an empty list instead of null.
            return (document ?? new XmlDocument()).SelectNodes(xpath);
        }

        public static string getAttribute(string xpath, string name, string cabPath)
        {
            return getAttribute(getNode(xpath, cabPath), name);
        }

        public static string getAttribute(XmlNode node, string name)
        {
            if (node == null || node.Attributes == null || node.Attributes[name] == null)
                return string.Empty;
            return node.Attributes[name].Value;
        }

        private static XmlDocument Get(string cabPath)
        {
            XmlDocument document;
            lock (s_documents)
            {
                s_documents.TryGetValue(Key(cabPath), out document);
            }
            return document;
        }

        private static string Key(string cabPath)
        {
            // Backslashes become slashes and GetFullPath resolves relative paths against the
            // current directory, so with the case-insensitive comparer C:\A\x.cab and c:/a/X.cab
            // share one entry.
            return System.IO.Path.GetFullPath(cabPath.Replace('\\', '/'));
        }
    }
}
