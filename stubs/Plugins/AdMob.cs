// Stand-in for the AdMob plugin (interstitials): no ad network here; each request makes one
// interstitial ready at once. The misspelled names are the plugin's own API.
using System;

public static class AdMob
{
	private static bool _interstitialReady;

	public static void init(string publisherId, string testDeviceId)
	{
	}

	public static void requestInterstital(string adUnitId, string testDeviceId)
	{
		_interstitialReady = true;
	}

	public static bool isInterstitalReady()
	{
		return _interstitialReady;
	}

	public static void displayInterstital()
	{
		if (_interstitialReady)
		{
			_interstitialReady = false;
			Console.WriteLine("ad: AdMob interstitial shown");
		}
	}
}
