// Stand-in for the Etcetera plugin's event hub: EtceteraAndroid raises this synchronously.
using System;

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	internal static void raiseAlertButtonClicked(string button)
	{
		alertButtonClickedEvent?.Invoke(button);
	}
}
