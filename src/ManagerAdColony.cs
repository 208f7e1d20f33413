using UnityEngine;

/// <summary>
/// Rewarded video through AdColony; the zone index selects an entry of _zoneId.
/// </summary>
public class ManagerAdColony : MonoBehaviour
{
	private string _appId;
	private string[] _zoneId;
	
	private void Start()
	{
		this._appId = "YOUR_ADCOLONY_APP_ID";
		this._zoneId = new string[] { "YOUR_ADCOLONY_ZONE_ID_1", "YOUR_ADCOLONY_ZONE_ID_2" };
		Initialize();
	}
	
	public void Initialize()
	{
		AdColony.OnVideoFinished = this.OnVideoFinished;
		AdColony.OnV4VCResult = this.OnV4VCResult;
		AdColony.Configure("version:1.0,store:google", this._appId, this._zoneId);
	}
	
	/// <summary>
	/// zoneNum must be a valid index into _zoneId, which means 0 or 1.
	/// </summary>
	public bool IsAvailable(int zoneNum = 0)
	{
		return AdColony.IsV4VCAvailable(this._zoneId[zoneNum]);
	}
	
	public void PlayVideoForRevard(int zoneNum = 0)
	{
		PlayV4VCAd(this._zoneId[zoneNum], false, false);
	}
	
	/// <summary>
	/// Plays a V4VC ad from Adcolony. If the ad is unavailable, will call PlayVideoAd instead.
	/// </summary>
	/// <param name='zoneID'>Adcolony Zone ID</param>
	/// <param name='prePopup'>If the pre-popup should be shown</param>
	/// <param name='postPopup'>If the post-popup should be shown</param>
	private void PlayV4VCAd(string zoneID, bool prePopup, bool postPopup)
	{
		if (AdColony.IsV4VCAvailable(zoneID))
		{
			Debug.Log("Play AdColony V4VC Ad");
			
			if(prePopup)
			{
				AdColony.OfferV4VC(postPopup, zoneID);
			}
			
			else
			{
				AdColony.ShowV4VC(postPopup, zoneID);
			}
		}
		else
		{
			// Falls back to a Vungle video, which grants no reward through OnV4VCResult.
			Main.MANAGER_VUNGLE.PlayVideoAd();
			Debug.Log("V4VC Ad Not Available");
		}
	}

	/// <summary>
	/// Occurs when the video on ADCOLONY is finished
	/// </summary>
	private void OnVideoFinished(bool result)
	{
		Debug.Log("On Video Finished");
	}

	/// <summary>
	/// Only a successful V4VC result grants the reward; name and amount are ignored.
	/// </summary>
	private void OnV4VCResult(bool success, string name, int amount)
	{
		if (success)
		{
			Main.MANAGER_WATCHAD.GiveReward();
		}
		else
		{
			Debug.LogWarning("V4VC FAILED!");
		}
	}

}
