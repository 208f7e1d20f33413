// Stand-in for the Vungle plugin (video ads): no ad network here; after init a video is always
// available and is always watched to the end.
using System;

public static class Vungle
{
	public static event Action onAdStartedEvent;
	public static event Action onAdEndedEvent;
	public static event Action<double, double> onAdViewedEvent;

	private static bool _initialized;

	public static void init(string androidAppId, string iosAppId)
	{
		_initialized = true;
	}

	public static bool isAdvertAvailable()
	{
		return _initialized;
	}

	public static void displayAdvert(bool showCloseButtonOnIOS)
	{
		Console.WriteLine("ad: Vungle video played");
		onAdStartedEvent?.Invoke();
		onAdViewedEvent?.Invoke(15.0, 15.0);
		onAdEndedEvent?.Invoke();
	}
}
