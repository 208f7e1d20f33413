/*
 * Enforces a daily cap on rewarded video ads that grant coins or a life, keeping the counts and
 * the day they belong to in PlayerPrefs. Start seeds any missing keys, refills both counters when
 * a later calendar day begins, and loads them into fields. WatchVideoForReward records the
 * requested type and asks the ad manager to play a video. GiveReward grants by that recorded type
 * and consumes one use, so it only has an effect after a successful WatchVideoForReward.
 */
using UnityEngine;
using System;

public class ManagerWatchAdForReward : MonoBehaviour {

	/// <summary>
	/// Daily caps. Start writes them into PlayerPrefs on first run and again on each new day.
	/// </summary>
	private const int _coinsVideosPerDay = 10;
	private const int _lifesVideosPerDay = 5;

	private const int _givenCoins = 100;
	private const int _givenLifes = 1;

	/// <summary>
	/// In-memory copies of the persisted counters. They stay 0 until Start runs, so IsAvailable
	/// returns false before then.
	/// </summary>
	private int _coinsRewardsAvailable = 0;
	private int _lifesRewardsAvailable = 0;

	/// <summary>
	/// Pending reward type. NONE means GiveReward grants nothing and UseReward changes no counter.
	/// </summary>
	private WatchAdForRewardType _currentType = WatchAdForRewardType.NONE;

	// Use this for initialization
	void Start () {
	
		if(!PlayerPrefs.HasKey("DayOfRewards")){
			PlayerPrefs.SetString("DayOfRewards",DateTime.Now.Date.ToString());
		}
		if(!PlayerPrefs.HasKey("CoinsRevardsAvailable")){
			PlayerPrefs.SetInt("CoinsRevardsAvailable",_coinsVideosPerDay);
		}
		if(!PlayerPrefs.HasKey("LifesRevardsAvailable")){
			PlayerPrefs.SetInt("LifesRevardsAvailable",_lifesVideosPerDay);
		}
		//RESET IF THAT DAY
		if(DateTime.Now.Date>DateTime.Parse(PlayerPrefs.GetString("DayOfRewards"))){
			// The day is stored as Date.ToString and read back with DateTime.Parse. Only a
			// strictly later date triggers a reset: stored yesterday, now today, so coins go back
			// to 10 and lives to 5.
			PlayerPrefs.SetString("DayOfRewards",DateTime.Now.Date.ToString());
			PlayerPrefs.SetInt("CoinsRevardsAvailable",_coinsVideosPerDay);
			PlayerPrefs.SetInt("LifesRevardsAvailable",_lifesVideosPerDay);
		}

		// The fallback defaults only apply if a key is missing, which the checks above already
		// prevent.
		_coinsRewardsAvailable = PlayerPrefs.GetInt("CoinsRevardsAvailable",_coinsVideosPerDay);
		_lifesRewardsAvailable = PlayerPrefs.GetInt("LifesRevardsAvailable",_lifesVideosPerDay);

	}
	
	/// <summary>
	/// When the type has no uses left, nothing plays and _currentType keeps its previous value.
	/// </summary>
	public void WatchVideoForReward(WatchAdForRewardType type){

		if(IsAvailable(type)){

			_currentType = type;
			Main.MANAGER_ADCOLONY.PlayVideoForRevard((int)type);

		}

	}

	/// <summary>
	/// Any other type, including NONE, gives false.
	/// </summary>
	public bool IsAvailable(WatchAdForRewardType type){

		if(type == WatchAdForRewardType.Coins){

			if(_coinsRewardsAvailable>0){
				return true;
			}else{
				return false;
			}

		}else if(type == WatchAdForRewardType.Life){
			
			if(_lifesRewardsAvailable>0){
				return true;
			}else{
				return false;
			}
		}

		return false;

	}

	/// <summary>
	/// Grants by the last requested type once, then goes back to NONE; with NONE nothing is given
	/// or used.
	/// </summary>
	public void GiveReward(){

		if(_currentType == WatchAdForRewardType.Coins){
			
			Main.MANAGER_COINS.AddCoins(_givenCoins,false);

		}else if(_currentType == WatchAdForRewardType.Life){
			
			Main.MANAGER_LIFES.Give1Life();

		}

		// UseReward reads _currentType, so it must run before the reset below. In the other order,
		// no counter would be decremented.
		UseReward();
		_currentType = WatchAdForRewardType.NONE;

	}

	public void NoOffer(){

	}

	/// <summary>
	/// Takes one use from the pending type and saves it, for example 10 coin videos left becomes 9.
	/// </summary>
	private void UseReward(){

		if(_currentType == WatchAdForRewardType.Coins){

			_coinsRewardsAvailable--;
			PlayerPrefs.SetInt("CoinsRevardsAvailable",_coinsRewardsAvailable);

		}else if(_currentType == WatchAdForRewardType.Life){

			_lifesRewardsAvailable--;
			PlayerPrefs.SetInt("LifesRevardsAvailable",_lifesRewardsAvailable);

		}

	}

}
