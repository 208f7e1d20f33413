// Stand-in for the Chartboost plugin (interstitials): no ad network here; caching loads one
// interstitial at once (for any location), and a shown one is closed straight away.
using System;

public static class Chartboost
{
	public static event Action<string, string> didFinishInterstitialEvent;

	private static bool _interstitialCached;

	public static void init(string appId, string appSignature, string iosAppId, string iosAppSignature, bool shouldRequestInterstitialsInFirstSession)
	{
	}

	public static void cacheInterstitial(string location)
	{
		_interstitialCached = true;
	}

	public static void showInterstitial(string location)
	{
		if (_interstitialCached)
		{
			_interstitialCached = false;
			Console.WriteLine("ad: Chartboost interstitial shown (" + location + ")");
			didFinishInterstitialEvent?.Invoke("close", location);
		}
	}
}
