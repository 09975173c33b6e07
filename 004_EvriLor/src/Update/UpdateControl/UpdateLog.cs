/*
 * Keeps a persistent update journal as an INI-format file, Update.log, in the download temp
 * folder, through one static instance created when the class is first used. Each entry goes into a
 * section named after the current LogAction, and the LastLog section records the last action,
 * entry key and resume point. On the next run the constructor reads that resume point back.
 * _WriteLog then suppresses every write until the caller, replaying the same steps, reaches the
 * matching resume point again. The same file also stores the solution and product target lists,
 * and Service.log is only read, to detect a background download.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Security.Cryptography;
using Microsoft.Win32;
using EvriLor.Update.UpdateControl.Util;

namespace EvriLor.Update.UpdateControl
{
	public class UpdateLog
	{
		
		/// <summary>
		/// Member names are written as INI section names and parsed back with Enum.Parse, so
		/// renaming a member changes the file format and breaks reading existing logs.
		/// </summary>
		public enum LogAction
		{
			
			None,
			Off,
			Check,
			Download,
			Download_Background,
			Apply,
			Finalize,
			Rollback,
			Done
		}

		/// <summary>
		/// Runs once, from the static s_this initializer, so every path and the saved state are
		/// fixed before the first static call.
		/// </summary>
		private UpdateLog()
		{

			m_logFile = Util.Path.GetDownloadTempPath();
			Util.Path.AddBackslash(ref m_logFile);
			m_ServicelogFile = m_logFile;
			m_logFile += "Update.log";
			m_ServicelogFile += "Service.log";
			m_tmpLogFile = m_logFile + ".tmp";
			m_tmpSave = true;

			m_action = LogAction.Done;
			m_key = "";
			m_keyCount = 0;
			// A saved resume point means the previous run stopped part way; keeping it non-null
			// puts _WriteLog into skip mode until the same point is produced again.
			m_resumePoint = INIManager.GetString(
					UpdateLog._IniSection.LastLog,
					UpdateLog._IniKey.Resume,
					"",
					m_logFile);
			if (m_resumePoint.Length == 0)
				m_resumePoint = null;
			
			string action = INIManager.GetString(
					UpdateLog._IniSection.LastLog,
					UpdateLog._IniKey.Action,
					LogAction.Done.ToString(),
					m_logFile);
			// Only Apply, Download and Finalize survive a restart; any other saved value,
			// including Check or Rollback, starts the instance at Done.
			if (action == LogAction.Apply.ToString())
				m_action = LogAction.Apply;
			else if (action == LogAction.Download.ToString())
				m_action = LogAction.Download;
			else if (action == LogAction.Finalize.ToString())
				m_action = LogAction.Finalize;
			else
				m_action = LogAction.Done;
		}

		~UpdateLog()
		{
		}

		// tmp 로그 파일이 존재하는지 확인하고, 비어 있으면 삭제한다.
		public static bool RecoverLogFile()
		{
			FileInfo tmpInfo = new FileInfo(s_this.m_tmpLogFile);
			
			if (!tmpInfo.Exists)
				return false;

			if (tmpInfo.Length == 0)
			{
				tmpInfo.Delete();
				return false;
			}

			return false;
		}

		/// <summary>
		/// Writes "End to (new)" under the old action's section, then switches and writes "Begin
		/// from (old)" under the new section, so each section records both sides of the transition.
		/// </summary>
		public static void SetAction(LogAction action)
		{
			if (s_this.m_action == action)
				return;

			string s = string.Format("End to ({0})", action);
			_WriteLog(s, null);

			s = string.Format("Begin from ({0})", s_this.m_action);
			s_this.m_action = action;
			// Resetting the counter here lets GetKey number keys from _0 again in the new section.
			s_this.m_keyCount = 0;
			
			_WriteLog(s, null);
		}

		/// <summary>
		/// The fallback is Off, so a missing entry disables logging in _WriteLog; a value that does
		/// not parse becomes None.
		/// </summary>
		public static void SetLastAction()
		{
			string action = INIManager.GetString(
					UpdateLog._IniSection.LastLog,
					UpdateLog._IniKey.Action,
					LogAction.Off.ToString(),
					s_this.m_logFile);
			LogAction la = LogAction.None;

			try
			{
				object parsed = Enum.Parse(typeof(LogAction), action);
				if (parsed is LogAction) {
					la = (LogAction)parsed;
				}
			}
			catch	// 잘못된 값.
			{
				la = LogAction.None;
			}
			s_this.m_action = la;
		}

		public static LogAction GetAction()
		{
			return s_this.m_action;
		}

		/// <summary>
		/// result must not be null, because ToString is called on it directly.
		/// </summary>
		public static void WriteLog(string message, object result)
		{
			_WriteLog(
				message + " : " + result.ToString(),
				null);
		}

		/// <summary>
		/// Produces text such as "(S)_message//OK" or "(F)_message//..." using UpdateServerResult's
		/// string form.
		/// </summary>
		public static void WriteLog(bool success, string message, UpdateServerResult result)
		{
			string s = string.Format(
					"({0})_{1}//{2}",
					(success ? "S" : "F"),
					message,
					result);

			_WriteLog(s, null);
		}

		public static void WriteLog(bool success, string message)
		{
			_WriteLog(string.Format("({0})_{1}", (success ? "S" : "F"), message), null);
		}

		/// <summary>
		/// The resume key is computed before _WriteLog runs, so m_resumeCount advances even while
		/// writes are being skipped, and a replay therefore produces the same key sequence.
		/// </summary>
		public static void WriteLogResumePoint(bool success, string message, UpdateServerResult result)
		{
			string s = string.Format(
					"({0})_{1}//{2}",
					(success ? "S" : "F"),
					message,
					result);

			_WriteLog(s, MakeResumePoint(message));
		}

		/// <summary>
		/// Keys come from the clock at 1/10000 second resolution; the first call in a tick T
		/// returns "T", and later calls in the same tick return "T_0", "T_1" and so on, keeping INI
		/// keys unique within a section.
		/// </summary>
		private static string GetKey()
		{
			string keyTime = string.Format(
					"{0}",
					DateTime.Now.ToString("MMdd_HHmmss.ffff"));
			if (keyTime != s_this.m_key)
			{
				s_this.m_keyCount = 0;
				s_this.m_key = keyTime;
				return keyTime;
			}
			string key = keyTime + "_" + s_this.m_keyCount.ToString();
			s_this.m_keyCount++;
			return key;
		}

		/// <summary>
		/// Hashes "::{n}" plus the message with MD5 and hex-encodes bytes 1 to 15, which gives 30
		/// characters. Because the running count n is part of the input, the same message at a
		/// different position yields a different key.
		/// </summary>
		private static string MakeResumePoint(string message)
		{
			StringBuilder sb = new StringBuilder();
			byte[] msg = Encoding.ASCII.GetBytes("::{" + s_this.m_resumeCount + "}" + message);
			byte[] result = new MD5CryptoServiceProvider().ComputeHash(msg);
			for (int i = 1; i < result.Length; i++)
			{
				sb.Append(result[i].ToString("X2"));
			}
			s_this.m_resumeCount++;
			return sb.ToString();
		}

		private static void _WriteLog(string value, string resumeKey)
		{
			// No pending resume point means normal logging; otherwise the branch at the bottom
			// only watches for the point to be reached.
			if (s_this.m_resumePoint == null)
			{
				if (s_this.m_action == LogAction.Off)
					return;
				// Ensures the folder exists so the first INI write can create the file.
				if (!File.Exists(s_this.m_logFile))
				{
					FileInfo fileInfo = new FileInfo(s_this.m_logFile);
					fileInfo.Directory.Create();
				}
				string key = GetKey();
				if (resumeKey == null)
				{
					INIManager.SetString(
						s_this.m_action.ToString(),
						key,
						value,
						s_this.m_logFile);
				}
				else
				{
					// m_resumeCount was already incremented by MakeResumePoint, so subtracting one
					// stores the index actually hashed, e.g. "3%<key>%::text".
					string val = string.Format("{0}%{1}%::{2}", (s_this.m_resumeCount - 1), resumeKey, value);
					INIManager.SetString(
						s_this.m_action.ToString(),
						key,
						val,
						s_this.m_logFile);
				}

				// LastLog is rewritten after every entry, so after a crash it always names the
				// most recent action and key.
				INIManager.SetString(
					UpdateLog._IniSection.LastLog.ToString(),
					UpdateLog._IniKey.Action.ToString(),
					s_this.m_action.ToString(),
					s_this.m_logFile);

				INIManager.SetString(
					UpdateLog._IniSection.LastLog.ToString(),
					UpdateLog._IniKey.Key.ToString(),
					key,
					s_this.m_logFile);

				if (resumeKey != null)
				{
					INIManager.SetString(
						UpdateLog._IniSection.LastLog.ToString(),
						UpdateLog._IniKey.Resume.ToString(),
						resumeKey,
						s_this.m_logFile);
					// Remembers the latest download resume entry so _WriteLastUpdateLog can put
					// LastLog back to it later.
					if (s_this.m_action == LogAction.Download)
					{
						s_this.m_LastDownloadResume = resumeKey;
						s_this.m_LastDownloadKey = key;
					}
				}
			}
			else
			{
				// The matching call itself is not written; logging resumes with the next call.
				if (resumeKey!=null && resumeKey == s_this.m_resumePoint)
				{
					s_this.m_resumePoint = null;
				}
			}
		}
		/// <summary>
		/// Overwrites LastLog with the last Download resume entry recorded by this process, so the
		/// next start resumes from that download step.
		/// </summary>
		public static void _WriteLastUpdateLog()
		{
			INIManager.SetString(
					UpdateLog._IniSection.LastLog.ToString(),
					UpdateLog._IniKey.Action.ToString(),
					LogAction.Download.ToString(),
					s_this.m_logFile);

			INIManager.SetString(
				UpdateLog._IniSection.LastLog.ToString(),
				UpdateLog._IniKey.Key.ToString(),
				s_this.m_LastDownloadKey,
				s_this.m_logFile);

			INIManager.SetString(
				UpdateLog._IniSection.LastLog.ToString(),
				UpdateLog._IniKey.Resume.ToString(),
				s_this.m_LastDownloadResume,
				s_this.m_logFile);
		}
		// 내려받기 중지후 재시작시 다시 내려받을 수 있도록 리눔
		public static void _WriteLastUpdateLogToDownload()
		{
			INIManager.SetString(
					UpdateLog._IniSection.LastLog.ToString(),
					UpdateLog._IniKey.Action.ToString(),
					LogAction.Download.ToString(),
					s_this.m_logFile);

		}
		/// <summary>
		/// Reads the persisted LastLog action rather than m_action, so it reflects what the file
		/// says.
		/// </summary>
		public static bool IsRollback()
		{
			if (!File.Exists(s_this.m_logFile))
				return false;

			string action = INIManager.GetString(
					UpdateLog._IniSection.LastLog,
					UpdateLog._IniKey.Action,
					LogAction.Off.ToString(),
					s_this.m_logFile);
			LogAction la = LogAction.None;

			try
			{
				object parsed = Enum.Parse(typeof(LogAction), action);
				if (parsed is LogAction) {
					la = (LogAction)parsed;
				}
			}
			catch	// 잘못된 값.
			{
				la = LogAction.None;
			}
			if (la == LogAction.Rollback)
				return true;
			return false;
		}

		/// <summary>
		/// True when the saved action is one of the in-progress stages, meaning the previous run
		/// ended before reaching Done.
		/// </summary>
		public static bool IsAbort()
		{
			if (!File.Exists(s_this.m_logFile))
				return false;

			string action = INIManager.GetString(
					UpdateLog._IniSection.LastLog,
					UpdateLog._IniKey.Action,
					LogAction.Off.ToString(),
					s_this.m_logFile);
			LogAction la = LogAction.None;

			try
			{
				object parsed = Enum.Parse(typeof(LogAction), action);
				if (parsed is LogAction) {
					la = (LogAction)parsed;
				}
			}
			catch	// 잘못된 값.
			{
				la = LogAction.None;
			}
			switch (la)
			{
				case LogAction.Download:
				case LogAction.Apply:
				case LogAction.Finalize:
				{
					return true;
				}
				default:
				break;
			}
			return false;
		}

		/// <summary>
		/// Same check as IsAbort but against Service.log, which this class never writes.
		/// </summary>
		public static bool IsDownload_Background()
		{
			if (!File.Exists(s_this.m_ServicelogFile))
				return false;

			string action = INIManager.GetString(
					UpdateLog._IniSection.LastLog,
					UpdateLog._IniKey.Action,
					LogAction.Off.ToString(),
					s_this.m_ServicelogFile);
			LogAction la = LogAction.None;

			try
			{
				object parsed = Enum.Parse(typeof(LogAction), action);
				if (parsed is LogAction)
				{
					la = (LogAction)parsed;
				}
			}
			catch	// 잘못된 값.
			{
				la = LogAction.None;
			}
			switch (la)
			{
				case LogAction.Download_Background:
					{
						return true;
					}
				default:
					break;
			}
			return false;
		}


		/// <summary>
		/// When the "_Dev" registry key has a "Log" folder, the journal is first archived there
		/// under a timestamped name, then deleted, and the in-memory state is reset to Done with no
		/// resume point.
		/// </summary>
		public static void Clear()
		{
			RegistryKey hkey = null;
			RegistryConfig.OpenUpdateHKLM(ref hkey, "_Dev");
			if (hkey != null && File.Exists(s_this.m_logFile))
			{
				object path = hkey.GetValue("Log");
				if (path != null)
				{
					DateTime dt = DateTime.Now;
					string pathname = Util.Path.AddBackslash(path.ToString());
					pathname += string.Format("UpdateLog_{0:D4}{1:D2}{2:D2}_{3:D2}{4:D2}{5:D2}",
						dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
					try
					{
						File.Copy(s_this.m_logFile, pathname, true);
					}
					catch (Exception e)
					{
						UpdateLog.WriteLog(
							true,
							string.Format("DEBUG: UpdateLog.Clear()_File.Copy(): Exception: {0}", e.ToString()),
							UpdateServerResult.OK);
					}
				}
			}

			try
			{
				if (File.Exists(s_this.m_logFile))
					File.Delete(s_this.m_logFile);
				s_this.m_action = LogAction.None;
			}
			catch (Exception e)
			{
				UpdateLog.WriteLog(
					true,
					string.Format("DEBUG: UpdateLog.Clear()_File.Delete(): Exception: {0}", e.ToString()),
					UpdateServerResult.OK);
			}
			s_this.m_action = LogAction.Done;
			s_this.m_key = null;
			s_this.m_keyCount = 0;
			s_this.m_resumeCount = 0;
			s_this.m_resumePoint = null;
		}

		/// <summary>
		/// True once no resume point is pending, i.e. replay has caught up or never started.
		/// </summary>
		public static bool IsProgressOK()
		{
			if (s_this.m_resumePoint == null)
				return true;
			if (s_this.m_resumePoint.Length == 0)
				return true;
			return false;
		}

		/// <summary>
		/// Groups products under their solution, creating a new target the first time a solution
		/// appears.
		/// </summary>
		public static void SetUpdateProductList(string solution, string product)
		{
			foreach (_UpdateTarget ut in m_targetList)
			{
				if (ut.GetSolution() == solution)
				{
					ut.AddProduct(product);
					return;
				}
			}
			_UpdateTarget target = new _UpdateTarget(solution);
			target.AddProduct(product);
			m_targetList.Add(target);
		}

		// 업데이트 상품들을 recovery한다.
		public static void RecoveryProductList()
		{
			// Reads entries Solution0/Product0 up to Count-1 from the Target section and appends
			// them to m_targetList without clearing it first.
			int count = INIManager.GetInt(
				UpdateLog._IniSection.Target,
				UpdateLog._IniKey.Count,
				0,
				s_this.m_logFile);
			string keyS = null;
			string keyP = null;
			string value = null;
			string solution = null;
			_UpdateTarget target = null;
			int i = 0;

			while (i < count)
			{
				keyS = string.Format(
					"{0}{1}",
					UpdateLog._IniKey.Solution,
					i);
				keyP = string.Format(
					"{0}{1}",
					UpdateLog._IniKey.Product,
					i);
				// Incremented before the empty check so the continue below cannot loop forever.
				++i;
				value = INIManager.GetString(
					UpdateLog._IniSection.Target.ToString(),
					keyS,
					"",
					s_this.m_logFile);
				if (value.Length == 0)
					continue;
				target = new _UpdateTarget(value);

				value = INIManager.GetString(
					UpdateLog._IniSection.Target.ToString(),
					keyP,
					"",
					s_this.m_logFile);
				target.SetProductList(value);

				m_targetList.Add(target);
				target = null;
			}
		}

		// 업데이트 상품들을 기록한다.
		public static void WriteUpdateProductList()
		{
			// Writes entries from index 0 and then Count, matching the layout RecoveryProductList
			// reads.
			int count = 0;
			string keyS = null;
			string keyP = null;
			foreach (_UpdateTarget ut in m_targetList)
			{
				keyS = string.Format(
					"{0}{1}",
					UpdateLog._IniKey.Solution,
					count);
				INIManager.SetString(
					UpdateLog._IniSection.Target.ToString(),
					keyS,
					ut.GetSolution(),
					s_this.m_logFile);

				keyP = string.Format(
					"{0}{1}",
					UpdateLog._IniKey.Product,
					count);
				INIManager.SetString(
					UpdateLog._IniSection.Target.ToString(),
					keyP,
					ut.GetProductList(),
					s_this.m_logFile);
				++count;
			}

			INIManager.SetString(
				UpdateLog._IniSection.Target.ToString(),
				UpdateLog._IniKey.Count.ToString(),
				count.ToString(),
				s_this.m_logFile);
		}

		// updatelog에 기록된 리스트인가?
		public static bool IsUpdateProductList(string solution)
		{
			foreach (_UpdateTarget ut in m_targetList)
			{
				if (ut.GetSolution() == solution)
				{
					return true;
				}
			}
			return false;
		}

		// updatelog에 기록된 리스트에서 특정 상품을 찾는다.
		public static bool IsUpdateProductList(string solution, string product)
		{
			foreach (_UpdateTarget ut in m_targetList)
			{
				if (ut.GetSolution() == solution)
				{
					return ut.IsAdded(product);
				}
			}
			return false;
		}

		private enum _IniKey
		{
			Action,
			Key,
			Resume,
			Count,
			Solution,
			Product
		}

		private enum _IniSection
		{
			LastLog,
			Target
		}

		/// <summary>
		/// One solution with the de-duplicated set of product names attached to it.
		/// </summary>
		private class _UpdateTarget
		{
			private string m_solution;
			// PK Product 들...;
			private ArrayList m_productList = new ArrayList();

			public _UpdateTarget(string solution)
			{
				m_solution = solution;
			}

			public string GetSolution()
			{
				return m_solution;
			}

			/// <summary>
			/// Null, empty and already-present products are ignored, so the list never holds
			/// duplicates.
			/// </summary>
			public void AddProduct(string product)
			{				
				if (product == null)
					return;
				if (product.Length == 0)
					return;
				
				if (m_productList.IndexOf(product) < 0 )
				{
					m_productList.Add(product);
				}
			}

			public bool IsAdded(string product)
			{
				if (m_productList.IndexOf(product) >= 0)
				{
					return true;
				}
				return false;

			}


			/// <summary>
			/// Every item is followed by a comma, e.g. ["a","b"] gives "a,b,", which SetProductList
			/// relies on.
			/// </summary>
			public string GetProductList()
			{
				string result = "";
				foreach (string val in m_productList)
				{
					result += val;
					result += ",";
				}
				return result;
			}

			public void SetProductList(string list)
			{
				if (list == null)
					return;
				// Splitting stops when no comma remains or one is at index 0, so "a,b," yields a
				// and b, while "a,b" yields only a.
				for (int index = list.IndexOf(",") ;
					0 < index ;
					index = list.IndexOf(","))
				{
					// ,를 포함되지 않는다.
					AddProduct(list.Substring(0, index));
					list = list.Remove(0, index + 1);
				}
			}
		}

		private bool m_tmpSave = true;
		private LogAction m_action;
		private string m_logFile;
		private string m_ServicelogFile;
		private string m_key;
		private int m_keyCount;
		private int m_resumeCount;
		private string m_resumePoint;
		private string m_tmpLogFile;
		private string m_LastDownloadResume = null;
		private string m_LastDownloadKey = null;
		private string m_LastDownloadAction = null;
		private static UpdateLog s_this = new UpdateLog();
		private static ArrayList m_targetList = new ArrayList();
	}
}
