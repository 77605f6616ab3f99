/*
 * Appends timestamped lines to a log file shared by the whole process. Every `Write` overload
 * funnels into `Write(message, status)`. That method holds one static lock, opens the file in
 * append mode and closes it again for each line. If `LogPath` is null or empty, it falls back to
 * log.txt in the current directory. Errors while writing are swallowed, so logging never throws.
 */
using System;
using System.Globalization;
using System.IO;

namespace InstInterface
{
	public static class Logger
	{
		public enum MessageStatus
		{
			None,
			Debug,
			Warning,
			Error
		}

		private static int _procId;
		private static CultureInfo culture = new CultureInfo("ru-RU");
		private static string _logPath;
		private static string defaultPath = @".\log.txt";
		private static readonly object thisLock = new object();
		public static int ProcessId
		{
			get { return _procId; }
			set { _procId = value; }
		}

		/// <summary>
		/// Путь к файлу журнала работы инсталлятора. 
		/// </summary>
		public static string LogPath
		{
			get
			{
				return _logPath;
			}
			set
			{
				_logPath = value;
			}
		}

		public static void Write(string message)
		{
			Write(message, MessageStatus.None);
		}

		public static void Write(string message, MessageStatus status)
		{
			lock (thisLock)
			{
				String Path = String.IsNullOrEmpty(LogPath) ? defaultPath : LogPath;
				try
				{
					using (StreamWriter streamWriter = new StreamWriter(Path, true))
					{
						// Builds a line such as "14:05:09 | 0042 | warn  | text". The "D4" format
						// pads `ProcessId` 42 to four digits.
						string text = DateTime.Now.ToString("HH:mm:ss", culture) + " | " + ProcessId.ToString("D4") + " |";
						switch (status)
						{
							case MessageStatus.Debug:
								text += " debug |";
								break;
							case MessageStatus.Warning:
								text += " warn  |";
								break;
							case MessageStatus.Error:
								text += " ERROR |";
								break;
							default:
								text += " msg   |";
								break;
						}
						// Pipes and semicolons are stripped from the message so they cannot appear
						// inside the message column.
						text = text + " " + message.Replace("|", "").Replace(";", "");
						streamWriter.WriteLine(text);
					}
				}
				catch
				{
				}
			}
		}

		public static void Write(string message, Exception ex)
		{
			if (ex != null)
			{
				// Exception details are appended to the message. A null exception still logs at
				// Error level.
				Write(message + " Error: " + ex.Message + "StackTrace: " + ex.StackTrace, MessageStatus.Error);
			}
			else
			{
				Write(message, MessageStatus.Error);
			}
		}

		public static void WriteW(string message)
		{
			Write(message, MessageStatus.Warning);
		}

		public static void WriteE(string message)
		{
			Write(message, MessageStatus.Error);
		}

		public static void ToLog(string message)
		{
			Write(message, MessageStatus.None);
		}

		public static void ToLog(string message, MessageStatus status)
		{
			Write(message, status);
		}
	}
}
