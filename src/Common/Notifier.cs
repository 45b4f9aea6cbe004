using System;

namespace RENBEMEX.Common
{
	public delegate void NotificationEventHandler(object sender, NotificationEventArgs e);

	public class NotificationEventArgs : EventArgs
	{
		public readonly string Message;

		public NotificationEventArgs(string message)
		{
			Message = message;
		}
	}

	/// <summary>
	/// The server's log: every note goes to the Notification subscribers (the log window) as one
	/// line.
	/// </summary>
	public class Notifier
	{
		public static event NotificationEventHandler Notification;

		public static void Notify(string message)
		{
			NotificationEventHandler handler = Notification;
			if (handler != null)
			{
				handler(null, new NotificationEventArgs(DateTime.Now.ToString("HH:mm:ss") + " " + message + Environment.NewLine));
			}
		}
	}

	public class ExceptionMgr
	{
		public static void Publish(Exception ex)
		{
			Console.Error.WriteLine(ex);
			Notifier.Notify("Exception : " + ex.Message);
		}
	}

	public class Methods
	{
		public static bool IsStringEmpty(string text)
		{
			return text == null || text.Trim().Length == 0;
		}
	}

	/// <summary>
	/// Holds the WFH API tags, the first line of MISDlls\WFHAPITags.DAT.
	/// </summary>
	public class WFHAPITagStorage
	{
		public static string APITags { get; private set; }

		public static void UpdateAPITagStore(string tags)
		{
			APITags = tags;
			Notifier.Notify("WFH API Tags : " + tags);
		}
	}
}
