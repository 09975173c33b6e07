/*
 * Stand-in for Hnc.Frame.PluginLoader of the frame library: finds a program's actors by type name
 * in the program's assembly and the frame shortcuts of ux/shortcut.xml:
 *   <ShortCuts><ShortCut mode="Application" key="F1" actor="Namespace.ActorType"/>...</ShortCuts>
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Input;
using System.Xml.Linq;

namespace Hnc.Frame.PluginLoader
{
    public static class ActorLoader
    {
        public static IActor Create(string typeName)
        {
            var assembly = Assembly.GetEntryAssembly();
            var type = assembly == null ? null : assembly.GetType(typeName);
            if (type == null || !typeof(IActor).IsAssignableFrom(type))
                return null;
            return (IActor)Activator.CreateInstance(type, true);
        }

        public static List<KeyValuePair<KeyGesture, string>> LoadShortCuts(string uxDir, ShortCutMode mode)
        {
            var list = new List<KeyValuePair<KeyGesture, string>>();
            string file = uxDir + "shortcut.xml";
            if (!File.Exists(file))
                return list;
            var converter = new KeyGestureConverter();
            foreach (var item in XDocument.Load(file).Root.Elements("ShortCut"))
            {
                if ((string)item.Attribute("mode") == mode.ToString())
                    list.Add(new KeyValuePair<KeyGesture, string>((KeyGesture)converter.ConvertFromInvariantString((string)item.Attribute("key")), (string)item.Attribute("actor")));
            }
            return list;
        }
    }
}
