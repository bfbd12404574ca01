/*
 * Shows Unity log messages in an on-screen text area, newest first, while the component is
 * enabled.
 */
using UnityEngine;
namespace DebugStuff
{
	public class ConsoleToGUI : MonoBehaviour {
		
		static string myLog = string.Empty;
		private string output;
		private string stack;

		void OnEnable()
		{
			Application.logMessageReceived += Log;
		}
		
		void OnDisable()
		{
			Application.logMessageReceived -= Log;
		}
		
		public void Log(string logString, string stackTrace, LogType type)
		{
			output = logString;
			stack = stackTrace;
			myLog = output + "\n" + myLog;
			// Once the text passes 5000 characters, it is cut to its first 4000, which drops the
			// oldest lines.
			if (myLog.Length > 5000)
			{
				myLog = myLog.Substring (0, 4000);
			}
		}
		
		void OnGUI() {
			
			myLog = GUI.TextArea(new Rect(10, 10, Screen.width - 500, Screen.height - 200), myLog);
		}
	}
}
