/*
 * Stand-in for Hnc.Controls.Manager.StringManager of the frame library: strings by ID from
 * ux/strings.xml, grouped in containers:
 *   <Strings><Container name="SmartInput"><String id="IDS_AppName">...</String>...</Container>...</Strings>
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Hnc.Controls.Manager
{
    public enum ContainerType { NORMAL_1, SmartInput }

    public partial class StringManager
    {
        private readonly Engine engine;
        private Dictionary<string, Dictionary<string, string>> containers;

        public StringManager(Engine engine)
        {
            this.engine = engine;
        }

        /// <summary>The string, or the ID itself where no container holds it.</summary>
        public string GetString(string id)
        {
            return GetString(id, true);
        }

        /// <summary>Searches every container, in file order.</summary>
        /// <param name="idIfMissing">give back the ID (true) or null (false) where no container holds it</param>
        public string GetString(string id, bool idIfMissing)
        {
            foreach (var container in Containers.Values)
            {
                string text;
                if (container.TryGetValue(id, out text))
                    return text;
            }
            return idIfMissing ? id : null;
        }

        public string GetString(string id, ContainerType type, bool idIfMissing)
        {
            Dictionary<string, string> container;
            string text;
            if (Containers.TryGetValue(type.ToString(), out container) && container.TryGetValue(id, out text))
                return text;
            return idIfMissing ? id : null;
        }

        private Dictionary<string, Dictionary<string, string>> Containers
        {
            get
            {
                if (containers == null)
                {
                    containers = new Dictionary<string, Dictionary<string, string>>();
                    string file = engine.PathManager.DefaultAppUxXmlDir + "strings.xml";
                    if (File.Exists(file))
                    {
                        foreach (var container in XDocument.Load(file).Root.Elements("Container"))
                        {
                            var strings = new Dictionary<string, string>();
                            foreach (var item in container.Elements("String"))
                                strings[(string)item.Attribute("id")] = item.Value;
                            containers[(string)container.Attribute("name")] = strings;
                        }
                    }
                }
                return containers;
            }
        }
    }
}
