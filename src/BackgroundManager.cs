/*
 * A singleton container that picks a background for the current color theme and can rebuild it
 * after the theme changes.
 */
using UnityEngine;

public class BackgroundManager : FContainer
{
	private static BackgroundManager instance = null;
	Background _bg;

	public BackgroundManager()
	{
		instance = this;
		OnInit();
	}
	
	/// <summary>
	/// The constructor assigns instance, so once one is created, later calls return that same
	/// object.
	/// </summary>
	public static BackgroundManager Shared(){ if(instance == null) { return new BackgroundManager(); }else{ return instance; } }

	public void UpdateBackground()
	{
		// The old background must be removed first, or the new one would be stacked on top of it.
		RemoveChild(_bg);
		OnInit();
	}

	private void OnInit()
	{
		switch(Main.MANAGER_GAME.GetColorTheme())
		{
		case ColorTheme.XMas: _bg = new BackgroundWinter(); break;
		case ColorTheme.GreenHills: _bg = new BackgroundGreenHills(); break;
		default: _bg = new BackgroundStandard(); break;
		}

		_bg.SetPosition(0, 0);
		AddChild(_bg);
	}

}
