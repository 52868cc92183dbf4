/*
 * Wraps Unity's console logging: Debug, Warn and Error join their arguments into one line prefixed
 * with the current time, while DebugFormat passes its format and arguments straight to Unity
 * without that prefix.
 */
using System;

public static class Log
{
		static int LOG_MAXLENGTH = 1000;

		static string MessagesToString(object[] messages)
		{
				string[] strs = new string[messages.Length];
				for (var i = 0; i < messages.Length; i++)
				{
						// Null arguments print as "<NULL>"; parts are joined with four spaces.
						strs[i] = messages[i] != null ? messages[i].ToString() : "<NULL>";
				}
				return string.Format("[{0}]: {1}", DateTime.Now.ToString(), string.Join("    ", strs));
		}

		public static void Debug(params object[] messages)
		{
				string logstring = MessagesToString(messages);
				UnityEngine.Debug.Log(logstring);
		}

		public static void DebugFormat(string fmt, params object[] messages)
		{
				UnityEngine.Debug.LogFormat(fmt, messages);
		}

		public static void Warn(params object[] messages)
		{
				UnityEngine.Debug.LogWarning(MessagesToString(messages));
		}

		public static void Error(params object[] messages)
		{
				UnityEngine.Debug.LogError(MessagesToString(messages));
		}
}
