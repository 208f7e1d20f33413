/*
 * Builds a round button with outer and inner layers, an icon, and a caption label below. BuyLives
 * shows a heart tinted with the active-heart color and a caption that includes the price. Every
 * other type shows the video icon with a free-life caption. Tap plays a sound and pulses the
 * layers and icon, and CanTouch returns false until the background's pulse has finished.
 */
using UnityEngine;

public class ButtonRound : FContainer
{
	FSprite _bg;
	FSprite _in;
	FSprite _img;
	FLabel _text;

	ButtonRoundType _type;
	string _price;

	bool _btnBlock = false;

	public ButtonRound(ButtonRoundType type, string price = "") : base()
	{
		_type = type;
		_price = price;
		OnInit();
	}
	
	private void OnInit()
	{
		shouldSortByZ = true;
		
		_bg = new FSprite("btn_round");
		_bg.SetPosition(0, 0);
		_bg.sortZ = 1;
		_bg.color = ManagerColor.Get(MyColor.ButtonInside);
		AddChild(_bg);
		
		_in = new FSprite("btn_round");
		_in.SetPosition(0, 0);
		_in.sortZ = 2;
		_in.scale = 0.85f;
		_in.color = ManagerColor.Get(MyColor.ButtonBackground);
		AddChild(_in);

		string tType, tText;
		switch(_type)
		{
		default: tType = "btn_watchvideo"; tText = "Free life"; break;
		// The price goes on a second line; for example, price "0.99" gives the caption "Buy 5
		// lives" above "0.99".
		case ButtonRoundType.BuyLives: tType = "heart"; tText = "Buy 5 lives\n" + _price; break;
		}

		_img = new FSprite(tType);
		_img.SetPosition(_bg.x, _bg.y);
		_img.sortZ = 3;

		//img color
		if(_type == ButtonRoundType.BuyLives) _img.color = ManagerColor.Get(MyColor.HeartActive);
		
		AddChild(_img);

		_text = new FLabel("Small", tText);
		_text.SetAnchor(0.5f, 1f);
		// With a top-center anchor, the caption's top sits 10 units below the background's bottom
		// edge.
		_text.SetPosition(_in.x, _bg.y - _bg.height / 2 - 10);
		_text.color = ManagerColor.Get(MyColor.DescriptionText);
		_text.sortZ = 9;
		AddChild(_text);

	}
	
	public void Tap()
	{
		Main.MANAGER_SOUND.PlayTap();

		// Tap does not test this flag itself; CanTouch exposes it and returns true again once the
		// background's second tween completes.
		_btnBlock = true;

		Go.to(_bg, 0.1f, new TweenConfig().floatProp("scale", 0.95f).onComplete(tween => 
		{
			Go.to(_bg, 0.1f, new TweenConfig().floatProp("scale", 1).onComplete(tween2 => {
				_btnBlock = false;
			}));
		}));
		
		Go.to(_in, 0.1f, new TweenConfig().floatProp("scale", 0.9f).onComplete(tween => 
		{
			Go.to(_in, 0.1f, new TweenConfig().floatProp("scale", 0.85f));
		}));

		// The icon briefly grows to 1.05 while the layers shrink, then returns to 1.
		Go.to(_img, 0.1f, new TweenConfig().floatProp("scale", 1.05f).onComplete(tween => 
		{
			Go.to(_img, 0.1f, new TweenConfig().floatProp("scale", 1));
		}));
	}

	public bool CanTouch(){ return !_btnBlock; }

	#region ML
	public UnityEngine.Rect MyGetTextureRect(){ return _bg.textureRect; }
	public UnityEngine.Vector2 MyGetLocalTouchPosition( FTouch t) {return _bg.GetLocalTouchPosition(t); }
	public float GetWidth(){ return _bg.width; }
	public float GetHeight(){ return _bg.height; }
	#endregion
}
