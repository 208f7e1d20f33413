// Stand-in for the iAd plugin binding (interstitials): no ad network here; initializing loads
// one interstitial at once.
using System;

public static class AdBinding
{
	private static bool _interstitialLoaded;

	public static void initializeInterstitial()
	{
		_interstitialLoaded = true;
	}

	public static bool isInterstitalLoaded()
	{
		return _interstitialLoaded;
	}

	public static void showInterstitial()
	{
		if (_interstitialLoaded)
		{
			_interstitialLoaded = false;
			Console.WriteLine("ad: iAd interstitial shown");
		}
	}
}
