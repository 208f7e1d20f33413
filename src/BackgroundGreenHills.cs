/*
 * Builds a full-screen flat-colored fill with a farm image centered along the bottom edge, and
 * keeps a stream of drifting clouds above it. Each frame, Update spawns at most one cloud just
 * past the right edge while fewer than ten exist. It also drops clouds that have drifted past x =
 * -100, which frees room for new ones. When a custom height is given, no clouds are spawned at
 * all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundGreenHills : Background
{
	FRepeatSprite _bg;
	FSprite _img;

	/// <summary>
	/// When true, the fill uses _newHeight instead of the screen height, and Update skips the
	/// clouds.
	/// </summary>
	bool _diffHeight;
	float _newHeight;

	int _cloudsCount = 0;
	List<BackgroundGreenHillsCloud> _lClouds = new List<BackgroundGreenHillsCloud>();
	int _maxClouds = 10;

	public BackgroundGreenHills(bool diffHeight = false, float newHeight = 0):base()
	{
		_diffHeight = diffHeight;
		_newHeight = newHeight;

		this.ListenForUpdate(Update); 
		OnInit();
	}

	private void OnInit()
	{
		shouldSortByZ = true;

		_bg = new FRepeatSprite("Images/square", Futile.screen.width, _diffHeight ? _newHeight : Futile.screen.height);
		_bg.SetAnchor(0, 0);
		_bg.SetPosition(0, 0);
		_bg.color = Helper.RGB(179, 248, 255);
		_bg.sortZ = 1;
		AddChild(_bg);

		_img = new FSprite("bg_farm");
		_img.SetAnchor(0.5f, 0);
		_img.SetPosition(Futile.screen.halfWidth, 0);
		_img.sortZ = 2;
		AddChild(_img);
	}

	private void Update()
	{
		if(!_diffHeight)
		{
			if(_cloudsCount < _maxClouds)
			{
				BackgroundGreenHillsCloud tCloud = new BackgroundGreenHillsCloud();
				// Spawns 50 to 300 units right of the screen and 20 to 150 units below its top, so
				// each cloud drifts in from off-screen.
				tCloud.SetPosition(RXRandom.Range(Futile.screen.width + 50, Futile.screen.width + 300), RXRandom.Range(Futile.screen.height - 20, Futile.screen.height - 150));
				tCloud.sortZ = 3;
				_lClouds.Add(tCloud);
				AddChild(tCloud);
				_cloudsCount++;
			}

			// Walking backwards keeps the loop's indices valid while items are removed.
			for(int i = _lClouds.Count - 1; i >= 0; i--)
			{
				BackgroundGreenHillsCloud tCloud = _lClouds[i];
				if(tCloud.x < -100)
				{
					_lClouds.Remove(tCloud);
					RemoveChild(tCloud);
					_cloudsCount--;
				}
			}
		}
	}
	
}
