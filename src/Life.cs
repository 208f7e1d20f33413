/*
 * Draws one heart with a radial ring showing progress toward that life; SetInfo turns a fraction
 * into ring fill and heart color.
 */
using UnityEngine;

public class Life : FContainer
{
	FRadialWipeSprite _progress;
	FSprite _bg;
	FSprite _heart;
	FSprite _blik;
	
	public Life()
	{
		OnInit();
	}
	
	private void OnInit()
	{
		shouldSortByZ = true;
		
		_progress = new FRadialWipeSprite("bar_circle", true, 0f, 0.8f);
		_progress.SetPosition(0f, 0f);
		_progress.color = ManagerColor.Get(MyColor.ButtonInside);
		_progress.sortZ = 1f;
		AddChild(_progress);
		
		_bg = new FSprite("bar_circle");
		// Scaled to 0.85 and drawn above the ring, the background leaves only an outer band of the
		// ring visible.
		_bg.scale = 0.85f;
		_bg.SetPosition(0f, 0f);
		_bg.color = ManagerColor.Get(MyColor.ButtonBackground);
		_bg.sortZ = 2f;
		AddChild(_bg);
		
		_heart = new FSprite("heart");
		_heart.SetPosition(0f, 0f);
		_heart.color = ManagerColor.Get(MyColor.HeartInactive);
		_heart.sortZ = 3f;
		AddChild(_heart);
		
		_blik = new FSprite("heart_blik");
		_blik.SetPosition(0f, 0f);
		_blik.sortZ = 4f;
		AddChild(_blik);
	}
	
	public float GetWidth()
	{
		return _progress.width;
	}
	
	public float GetHeight()
	{
		return _progress.height;
	}
	
	public void SetInfo(float percent)
	{
		// Any value of 1 or more shows a full ring and an active heart. Lower values fill that
		// share of the ring, so 0.4 fills 40% and leaves the heart inactive.
		if(percent >= 1)
		{
			_progress.color = ManagerColor.Get(MyColor.ButtonBackground);
			_progress.percentage = 1;
			_heart.color = ManagerColor.Get(MyColor.HeartActive);
		}
		else
		{
			_progress.color = ManagerColor.Get(MyColor.ButtonInside);
			_progress.percentage = percent;
			_heart.color = ManagerColor.Get(MyColor.HeartInactive);
		}
	}
}
