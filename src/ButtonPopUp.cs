/*
 * Builds a tab-style pop-up button: a background anchored at its bottom center and an icon 30
 * units above it. The icon is picked by ButtonPopUpType, with a fallback for unlisted types. Tap
 * plays a sound and bobs both parts up 10 units and back, ignoring further taps until the
 * background's return tween ends. In select mode, Select and Deselect leave the parts raised or
 * lowered, swap the icon between its "_c" and "_g" artwork, and record the state in _selected.
 * Outside select mode, both calls do nothing. UpdateColors reapplies theme colors after a theme
 * change.
 */
using UnityEngine;

public class ButtonPopUp : FContainer
{
	public FSprite _bg;
	FSprite _img;

	ButtonPopUpType _type;
	bool _selectMode;

	/// <summary>
	/// Changed only by Select and Deselect, and only in select mode.
	/// </summary>
	public bool _selected = false;
	/// <summary>
	/// Set by Tap and cleared when the background's two-step tween finishes, 0.2 s later.
	/// </summary>
	bool _btnBlock = false;
	
	public ButtonPopUp(ButtonPopUpType type, bool selectMode = false) : base()
	{
		_type = type;
		_selectMode = selectMode;
		OnInit();
	}
	
	private void OnInit()
	{
		shouldSortByZ = true;
		
		_bg = new FSprite("bpu_bg");
		_bg.SetAnchor(0.5f, 0);
		_bg.SetPosition(0, 0);
		_bg.sortZ = 1;
		_bg.color = ManagerColor.Get(MyColor.ButtonInside);
		AddChild(_bg);
		
		string tType;
		switch(_type)
		{
		case ButtonPopUpType.Menu: tType = "bpu_menu"; break;
		case ButtonPopUpType.Restart: tType = "bpu_restart"; break;
		case ButtonPopUpType.Back: tType = "bpu_back"; break;
		case ButtonPopUpType.OK: tType = "bpu_ok"; break;
		case ButtonPopUpType.Cancel: tType = "bpu_cancel"; break;
		case ButtonPopUpType.StoreCoins: tType = "bpu_coins_g"; break;
		case ButtonPopUpType.StoreIceCreamSets: tType = "bpu_icecream_g"; break;
		case ButtonPopUpType.StoreHeros: tType = "bpu_heros_g"; break;
		case ButtonPopUpType.StoreBackgrounds: tType = "bpu_backgrounds_g"; break;
		// Any type not listed gets the "bpu_twitter" icon.
		default: tType = "bpu_twitter"; break;
		}
		
		_img = new FSprite(tType);
		_img.SetPosition(_bg.x, _bg.y + 30);
		_img.sortZ = 2;
		
		// In select mode the icon keeps its sprite colors instead of the theme tint; UpdateColors
		// follows the same rule.
		if(!_selectMode)
		{
			_img.color = ManagerColor.Get(MyColor.ButtonBackground);
		}


		AddChild(_img);
	}
	
	public void Tap()
	{
		if(!_btnBlock)
		{
			Main.MANAGER_SOUND.PlayTap();

			_btnBlock = true;

			// The background rises to y = 10 and, on completion, returns to 0.
			Go.to(_bg, 0.1f, new TweenConfig().floatProp("y", 10).onComplete(tween => {
				Go.to(_bg, 0.1f, new TweenConfig().floatProp("y", 0).onComplete(tween2 => {
					_btnBlock = false;
				}));
			}));
			
			// The icon moves the same 10 units, from 30 to 40 and back, over the same 0.2 s, so
			// both parts stay together.
			Go.to(_img, 0.1f, new TweenConfig().floatProp("y", 40).onComplete(tween => {
				Go.to(_img, 0.1f, new TweenConfig().floatProp("y", 30));
			}));
		}
	}

	public void Select()
	{
		if(_selectMode)
		{
			_selected = true;
			// Select stops at the raised position of Tap's bob and does not return, which shows
			// the button as pressed.
			Go.to(_bg, 0.1f, new TweenConfig().floatProp("y", 10));
			Go.to(_img, 0.1f, new TweenConfig().floatProp("y", 40));

			string tType;
			switch(_type)
			{
			case ButtonPopUpType.StoreCoins: tType = "bpu_coins_c"; break;
			case ButtonPopUpType.StoreIceCreamSets: tType = "bpu_icecream_c"; break;
			case ButtonPopUpType.StoreHeros: tType = "bpu_heros_c"; break;
			case ButtonPopUpType.StoreBackgrounds: tType = "bpu_backgrounds_c"; break;
			// Types without store artwork get "bpu_share" in both Select and Deselect.
			default: tType = "bpu_share"; break;
			}
			
			_img.element = Futile.atlasManager.GetElementWithName(tType);
		}
	}
	
	public void Deselect()
	{
		if(_selectMode)
		{
			_selected = false;
			// Deselect returns both parts to their OnInit positions, y = 0 and y = 30.
			Go.to(_bg, 0.1f, new TweenConfig().floatProp("y", 0));
			Go.to(_img, 0.1f, new TweenConfig().floatProp("y", 30));
			
			string tType;
			switch(_type)
			{
			case ButtonPopUpType.StoreCoins: tType = "bpu_coins_g"; break;
			case ButtonPopUpType.StoreIceCreamSets: tType = "bpu_icecream_g"; break;
			case ButtonPopUpType.StoreHeros: tType = "bpu_heros_g"; break;
			case ButtonPopUpType.StoreBackgrounds: tType = "bpu_backgrounds_g"; break;
			default: tType = "bpu_share"; break;
			}
			
			_img.element = Futile.atlasManager.GetElementWithName(tType);
		}
	}
	
	public float GetWidth(){ return _bg.width; }
	public float GetHeight(){ return _bg.height; }

	#region ML
	public UnityEngine.Rect MyGetTextureRect(){ return _bg.textureRect; }
	public UnityEngine.Vector2 MyGetLocalTouchPosition( FTouch t) {return _bg.GetLocalTouchPosition(t); }
	#endregion

	public void UpdateColors()
	{
		_bg.color = ManagerColor.Get(MyColor.ButtonInside);
		if(!_selectMode) _img.color = ManagerColor.Get(MyColor.ButtonBackground);
	}
}
