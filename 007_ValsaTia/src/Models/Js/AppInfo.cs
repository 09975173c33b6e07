/*
 * Plain data classes describing an application, its tree of nodes, macros, functions, object
 * descriptions and properties for serialization. They hold no logic and call no other code.
 * AppInfo is the root: its nodes array starts the module tree, and each Node can hold more Nodes
 * below it.
 */
using System.Collections.Generic;

namespace ValsaTia.Models.Js
{
	public class AppInfo
	{
		public string appName { get; set; }
		public string appPath { get; set; }
		public string appVersion { get; set; }
		public string[] resIDs { get; set; }
		public string[] moduleName { get; set; }
		public string[] folderName { get; set; }
		public Node[] nodes { get; set; }
	}
	
	public class FunctionItem
	{
		public string name { get; set; }
		public string className { get; set; }
		public bool isSub { get; set; }
		public bool isPublic { get; set; }
	}

	public class MacroItem
	{
		public string book { get; set; }
		public string macro { get; set; }
		public string module { get; set; }
	}

	public class MacroList
	{
		public MacroItem[] macroList;
	}

	public class SourceObject
	{
		public string code { get; set; }
		/// <summary>
		/// Typed as object, so the shape of the function data is not fixed by this class.
		/// </summary>
		public object funcs { get; set; }
	}

	public class ObjectItem
	{
		public int type { get; set; }
		public int libraryIndex { get; set; }
		public int classIndex { get; set; }
		public string text { get; set; }
		public string funcDescription { get; set; }
		public string helpstring { get; set; }
		public string description { get; set; }
	}

    class InitDatas
    {
        public int id { get; set; }
    }

	public class Node
	{
		public string code { get; set; }
		public string name { get; set; }
		public string id { get; set; }
		public int type { get; set; }
		public int folder { get; set; }
		/// <summary>
		/// Children of this node; with AppInfo.nodes as the roots, they form a tree of any depth.
		/// </summary>
		public Node[] nodes { get; set; }
	}

	public class Property
	{
		public string className { get; set; }
		public string name { get; set; }
		/// <summary>
		/// Property names mapped to values of any type.
		/// </summary>
		public Dictionary<string, object> properties { get; set; }
	};
	
	public class PropertyItem
	{
		public string category{ get; set; }
		public string type { get; set; }
		public string[] values { get; set; }
		public object value { get; set; }
	}
}
