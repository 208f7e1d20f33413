using System;
using UnityEngine;

public class GameAchievement
{
	GameAchievementName _name;
	GameAchievementType _type;
	int _percent;
	bool _isAchieved;
	GameAchievement.MobileOS _currentOS;
	string _prefsName;
	string _ID;
	
	enum MobileOS
	{
		iOS = 0,
		Google = 1,
		Amazon = 2,
		MAX = 3
	}
	
	public GameAchievement(GameAchievementName name, string[] ids, GameAchievementType type = GameAchievementType.Normal)
	{
		_name = name;
		_type = type;
		if(ids.Length != (int)GameAchievement.MobileOS.MAX && ids.Length != 2)
		{
			throw new Exception("ids.Length != " + ((int)GameAchievement.MobileOS.MAX).ToString());
		}
		_ID = ids[1];
		
		_prefsName = "ACHI_" + _name.ToString();
		if(!PlayerPrefs.HasKey(_prefsName))
		{
			PlayerPrefs.SetInt(_prefsName, 0);
		}
		_percent = PlayerPrefs.GetInt(_prefsName);
		
		if(_percent == 100)
		{
			_isAchieved = true;
		}
		
		
	}
	
	
	public GameAchievementName GetName()
	{
		return _name;
	}
	
	public bool IsAchieved()
	{
		return _isAchieved;
	}
	
	private void SaveProgress(int percent)
	{
		_percent = percent;
		PlayerPrefs.SetInt(_prefsName, _percent);
		if(_percent == 100) {_isAchieved = true;}
	}
	
	public void UpdateInfo(int percent)
	{
		if(_isAchieved || percent <= 0 || percent > 100)
		{
			return;
		}
		if(_type == GameAchievementType.Normal && percent == 100)
		{
			SaveProgress(percent);
			ReportToServerAchieved();
		}
		if(_type == GameAchievementType.Cumulative && percent > _percent)
		{
			ReportToServerProgress(percent);
		}
	}
	
	private void ReportToServerAchieved()
	{
	#if UNITY_ANDROID
		PlayGameServices.unlockAchievement(_ID, true);
	#endif	
	}
	
	private void ReportToServerProgress(int newPercent)
	{
		int increment = newPercent - _percent;
	#if UNITY_ANDROID
		PlayGameServices.incrementAchievement(_ID, increment);
	#endif
		SaveProgress(newPercent);
	}
	
}
