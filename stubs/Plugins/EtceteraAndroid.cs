// Stand-in for the Etcetera plugin (device alerts, review prompt, local notifications): no
// device here; alerts and notifications are printed, and the player presses an alert button
// with pressAlertButton (its "alert BUTTON" command).
using System;
using System.Collections.Generic;

public static class EtceteraAndroid
{
	private static string _alertPositive;
	private static string _alertNegative;
	private static List<string> _notifications = new List<string>();

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		_alertPositive = positiveButton;
		_alertNegative = negativeButton;
		Console.WriteLine("alert: " + title + " [" + positiveButton + "] [" + negativeButton + "]");
	}

	public static bool pressAlertButton(string button)
	{
		if (button != null && (button == _alertPositive || button == _alertNegative))
		{
			_alertPositive = null;
			_alertNegative = null;
			EtceteraAndroidManager.raiseAlertButtonClicked(button);
			return true;
		}

		Console.WriteLine("alert: no such button: " + button);
		return false;
	}

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		Console.WriteLine("review: " + title);
	}

	public static void scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
	{
		_notifications.Add(title);
		Console.WriteLine("notification: in " + secondsFromNow + " s: " + title + " - " + subtitle);
	}

	public static void cancelAllNotifications()
	{
		if (_notifications.Count > 0)
		{
			_notifications.Clear();
			Console.WriteLine("notifications: cleared");
		}
	}
}
