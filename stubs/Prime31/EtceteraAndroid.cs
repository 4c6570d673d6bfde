// Stand-in for Prime31's EtceteraAndroid plugin (Android native code not available here): local notifications kept in a list.
using System.Collections.Generic;

/// <summary>
/// Local notifications of the device. Nothing is shown: scheduled notifications are kept in
/// ScheduledNotifications until cancelled.
/// </summary>
public class EtceteraAndroid
{
	/// <summary>
	/// A notification as it was scheduled.
	/// </summary>
	public class Notification
	{
		public long secondsFromNow;
		public string title;
		public string subtitle;
		public string tickerText;
		public string extraData;
		public string smallIcon;
		public string largeIcon;
		public int requestCode;
	}

	/// <summary>
	/// The notifications scheduled and not cancelled, at most one per request code.
	/// </summary>
	public static readonly List<Notification> ScheduledNotifications = new List<Notification>();

	/// <summary>
	/// Schedules a notification; one scheduled before under the same request code is replaced.
	/// Answers the request code.
	/// </summary>
	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, string smallIcon, string largeIcon, int requestCode)
	{
		cancelNotification(requestCode);
		ScheduledNotifications.Add(new Notification
		{
			secondsFromNow = secondsFromNow,
			title = title,
			subtitle = subtitle,
			tickerText = tickerText,
			extraData = extraData,
			smallIcon = smallIcon,
			largeIcon = largeIcon,
			requestCode = requestCode
		});
		return requestCode;
	}

	public static void cancelNotification(int requestCode)
	{
		ScheduledNotifications.RemoveAll(n => n.requestCode == requestCode);
	}
}
