/*
 * Fills the screen, or a custom height, with a repeating image chosen by the current color theme.
 */
using UnityEngine;

public class BackgroundStandard : Background
{
	FRepeatSprite _bg;

	bool _diffHeight;
	float _newHeight;
	
	public BackgroundStandard(bool diffHeight = false, float newHeight = 0):base()
	{
		_diffHeight = diffHeight;
		_newHeight = newHeight;

		OnInit();
	}
	
	private void OnInit()
	{
		shouldSortByZ = true;
		
		string tType;
		switch(Main.MANAGER_GAME.GetColorTheme())
		{
		case ColorTheme.Pinky: tType = "1"; break;
		case ColorTheme.Halloween: tType = "2"; break;
		case ColorTheme.Paws: tType = "3"; break;
		default: tType = "0"; break;
		}

		// The theme picks the file suffix: for example, Halloween gives "Images/bg2", and any
		// theme not listed uses "Images/bg0".
		_bg = new FRepeatSprite("Images/bg" + tType, Futile.screen.width, _diffHeight ? _newHeight : Futile.screen.height);
		_bg.SetAnchor(0, 0);
		_bg.SetPosition(0, 0);
		_bg.sortZ = 1;
		AddChild(_bg);
	}
}
