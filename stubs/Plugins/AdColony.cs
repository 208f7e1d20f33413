// Stand-in for the AdColony plugin (rewarded video): no ad network here; every configured zone
// always has a video, which "plays" at once and always grants its reward.
using System;

public static class AdColony
{
	public delegate void VideoFinishedDelegate(bool adShown);
	public delegate void V4VCResultDelegate(bool success, string name, int amount);

	public static VideoFinishedDelegate OnVideoFinished;
	public static V4VCResultDelegate OnV4VCResult;

	private static string[] _zoneIds = new string[0];

	public static void Configure(string clientOptions, string appId, string[] zoneIds)
	{
		_zoneIds = zoneIds ?? new string[0];
		Console.WriteLine("ad: AdColony configured (" + _zoneIds.Length + " zones)");
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return Array.IndexOf(_zoneIds, zoneId) >= 0;
	}

	public static void ShowV4VC(bool postPopup, string zoneId)
	{
		PlayVideo(zoneId);
	}

	public static void OfferV4VC(bool postPopup, string zoneId)
	{
		PlayVideo(zoneId);
	}

	private static void PlayVideo(string zoneId)
	{
		Console.WriteLine("ad: AdColony rewarded video played (zone " + zoneId + ")");
		OnVideoFinished?.Invoke(true);
		OnV4VCResult?.Invoke(true, "coins", 1);
	}
}
