/*
 * Rotates interstitial ads across a fixed pool of networks on each ShowAd call, and skips users
 * who have benefits or too few games played. Start initialises the networks and preloads the first
 * interstitials. Each show schedules a reload one second later.
 */
using UnityEngine;

public class ManagerAds : MonoBehaviour
{
	private int _poolNum;

	// app id
	private string _ADMOB;
	private string _CHARTBOOST_ID;
	private string _CHARTBOOST_SIGN;

	private MyAdTypes[] _POOL;
	
	private void Start()
	{
		_ADMOB = "YOUR_ADMOB_AD_UNIT_ID";
		_CHARTBOOST_ID = "YOUR_CHARTBOOST_APP_ID";
		_CHARTBOOST_SIGN = "YOUR_CHARTBOOST_APP_SIGNATURE";

		// This array sets the rotation order, and one call in four shows nothing: calls 1 to 5
		// give AdMob, Chartboost, nothing, AdMob, AdMob.
		_POOL = new MyAdTypes[] { MyAdTypes.ADMOB, MyAdTypes.CHARTBOOST, MyAdTypes.EMPTY, MyAdTypes.ADMOB };

		//
		// ADMOB
		//

		AdMob.init(_ADMOB, string.Empty);
		
		//
		// CHARTBOOST
		//
	
		Chartboost.init(_CHARTBOOST_ID, _CHARTBOOST_SIGN, string.Empty, string.Empty, true);

		//
		// Preparing the ads
		//

		AdMob.requestInterstital(_ADMOB, string.Empty);

		Chartboost.cacheInterstitial("None");
	}

	public void ShowAd()
	{
		if (!Main.BENEFITS && Main.MANAGER_GAME.GetGamesEnought())
		{
			MyAdTypes adSystem = _POOL[_poolNum];
			
			// The index advances before the show and wraps to 0 past the end, so the recursive
			// ShowAd call when an ad isn't ready tries the next entry.
			_poolNum++;
			
			if (_POOL.Length <= _poolNum)
			{
				_poolNum = 0;
			}
			
			switch (adSystem)
			{
				case MyAdTypes.ADMOB:
					
					if (AdMob.isInterstitalReady())
					{
						AdMob.displayInterstital();
					}
					else
					{
						ShowAd();
					}
					
					// Requests a fresh interstitial one second later. Invoke finds the method by
					// its name string, so renaming PrepareADMOB stops the reload.
					Invoke("PrepareADMOB", 1);
					
					break;
					
				case MyAdTypes.AMAZON:
					ShowAd();
					break;
					
				case MyAdTypes.CHARTBOOST:
					Chartboost.showInterstitial("PageEnd");
					Invoke("PrepareCHARTBOOST", 1);
					break;
					
				case MyAdTypes.IAD:
					
					if (AdBinding.isInterstitalLoaded())
					{
						AdBinding.showInterstitial();
					}
					else
					{
						ShowAd();
					}
					
					Invoke("PrepareIAD", 1);
					
					break;
					
				case MyAdTypes.EMPTY:
					break;
			}
		}
	}

	// ADMOB

	private void PrepareADMOB()
	{
		AdMob.requestInterstital(_ADMOB, string.Empty);
	}

	// CHARTBOOST

	private void PrepareCHARTBOOST()
	{
		Chartboost.cacheInterstitial("None");
	}

	// AMAZON

	private void PrepareAMAZON()
	{
	}

	// IAD

	private void PrepareIAD()
	{
		AdBinding.initializeInterstitial();
	}

	// EVENTS

	private void OnEnable()
	{
		Chartboost.didFinishInterstitialEvent += eventChartboost_didFinishInterstitialEvent;
	}
	
	private void OnDisable()
	{
		Chartboost.didFinishInterstitialEvent -= eventChartboost_didFinishInterstitialEvent;
	}

	// CHARTBOOST EVENT

	private void eventChartboost_didFinishInterstitialEvent(string info, string s)
	{
		if (info == "click")
		{
			// A click on a Chartboost interstitial sets the shared pause flag Main._PAUSE; a close
			// only logs.
			Main._PAUSE = true;
			Debug.Log("CHBOOST CLICKED!");
		}
		
		if (info == "close")
		{
			Debug.Log("CHBOOST CLOSED!");
		}
	}
}
