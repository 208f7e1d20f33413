/*
 * Keeps the coin balance and an earning multiplier both in memory and in PlayerPrefs. It reports
 * progress toward three coin achievements each time coins are added.
 */
using UnityEngine;

public class ManagerCoins : MonoBehaviour
{
	private int _coins;
	private int _multiplier;
	
	private void Start()
	{
		if (!PlayerPrefs.HasKey("Coins"))
		{
			PlayerPrefs.SetInt("Coins", 0);
		}
		
		_coins = PlayerPrefs.GetInt("Coins");
		
		if (!PlayerPrefs.HasKey("CoinsMulti"))
		{
			PlayerPrefs.SetInt("CoinsMulti", 1);
		}
		
		_multiplier = PlayerPrefs.GetInt("CoinsMulti");
	}
	
	public int GetCoins()
	{
		return _coins;
	}
	
	public void AddCoins(int value, bool ignoreMultiplier=false)
	{
		// The multiplier applies unless ignoreMultiplier is set; for example 50 coins with the
		// doubler adds 100.
		_coins += value * (ignoreMultiplier ? 1 : _multiplier);
		PlayerPrefs.SetInt("Coins", _coins);
		
		CheckGameAchievements();
	}
	
	public void UseCoins(int value)
	{
		// Spending persists the balance but does not report achievements, which are checked only
		// when coins are added.
		_coins -= value;
		PlayerPrefs.SetInt("Coins", _coins);
	}
	
	public void EnableCoidDoubler()
	{
		// The multiplier is persisted, so the doubler stays on across runs.
		_multiplier = 2;
		PlayerPrefs.SetInt("CoinsMulti", _multiplier);
	}
	
	private void CheckGameAchievements()
	{
		int c1 = 1000;
		int c2 = 10000;
		int c3 = 100000;
		
		// Progress is a whole percentage of each threshold. For example, 2,500 coins gives 250, 25
		// and 2, and the first value is then capped at 100.
		int c1V = Mathf.FloorToInt(_coins*100/c1);
		int c2V = Mathf.FloorToInt(_coins*100/c2);
		int c3V = Mathf.FloorToInt(_coins*100/c3);
		
		// the percentage can't be over %100
		if (c1V > 100) c1V = 100;
		if (c2V > 100) c2V = 100;
		if (c3V > 100) c3V = 100;
		
		// you have 1,000 coins
		Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.PocketMoney, c1V);
		
		// you have 10,000 coins
		Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.FirstSalary, c2V);
		
		// you have 100,000 coins!!
		Main.MANAGER_GAMECENTER.PostAchievement(GameAchievementName.CheckFromGrandma, c3V);
	}
}
