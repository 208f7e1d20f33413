/*
 * Builds a layered button: an outer background, a smaller inner copy, an optional text sprite and
 * a highlight near the inner layer's top edge, with artwork chosen by ButtonType. Tap plays a
 * sound and briefly shrinks both layers, then returns them to their resting scales. The ML region
 * exposes the outer sprite's size, texture rect and touch conversion, so callers hit-test against
 * the background.
 */
using UnityEngine;

public class Button : FContainer
{

	ButtonType _type;
	FSprite _bg, _in;
	FSprite _text;

	FSprite _blik;

	public Button(ButtonType type) : base()
	{
		_type = type;
		OnInit();
	}

	private void OnInit()
	{
		shouldSortByZ = true;

		_bg = new FSprite("btn_bg");
		_bg.SetPosition(0, 0);
		_bg.sortZ = 1;
		_bg.color = ManagerColor.Get(MyColor.ButtonBackground);
		AddChild(_bg);

		_in = new FSprite("btn_bg");
		_in.SetPosition(0, 0);
		_in.sortZ = 2;
		_in.color = ManagerColor.Get(MyColor.ButtonInside);
		// A resting scale of 0.85 leaves a ring of the background visible; Tap's tweens return to
		// this same value.
		_in.scale = 0.85f;
		AddChild(_in);

		_text = new FSprite("btn_store");
		_text.SetPosition(0, 0);
		_text.sortZ = 3;
		// _text is added as a child only in the More and Store cases, so Play buttons show no
		// text.
		_text.color = ManagerColor.Get(MyColor.ButtonBackground);


		_blik = new FSprite("btn_blik");
		// Places the highlight's center half its size in from the inner layer's right and top
		// edges, less 5 and 3 units.
		_blik.SetPosition(_in.x + _in.width / 2 - _blik.width / 2 - 5, _in.y + _in.height / 2 - _blik.height / 2 - 3);
		_blik.sortZ = 4;
		_blik.color = ManagerColor.Get(MyColor.ButtonBackground);
		AddChild(_blik);


		switch(_type)
		{
		case ButtonType.Play:
			_bg.element = Futile.atlasManager.GetElementWithName("btn_play");
			_in.element = Futile.atlasManager.GetElementWithName("btn_play");
			// For Play, the highlight sits left of center instead of at the right edge.
			_blik.SetPosition(_in.x - _blik.width / 2 - 5, _in.y + _in.height / 2 - _blik.height / 2 - 3);
			break;

		case ButtonType.More:
			_text.element = Futile.atlasManager.GetElementWithName("btn_more"); 
			AddChild(_text);
			break;

		case ButtonType.Store:
			_text.element = Futile.atlasManager.GetElementWithName("btn_store"); 
			AddChild(_text);
			break;
		}

	}

	public void Tap()
	{
		Main.MANAGER_SOUND.PlayTap();
		
		// Each layer shrinks for 0.1 s, then its completion callback tweens it back over another
		// 0.1 s.
		Go.to(_bg, 0.1f, new TweenConfig().floatProp("scale", 0.95f).onComplete(tween => 
		                                                                        {
			Go.to(_bg, 0.1f, new TweenConfig().floatProp("scale", 1));
		}));
		
		Go.to(_in, 0.1f, new TweenConfig().floatProp("scale", 0.9f).onComplete(tween => 
		                                                                       {
			Go.to(_in, 0.1f, new TweenConfig().floatProp("scale", 0.85f));
		}));
	}

	#region ML
	public UnityEngine.Rect MyGetTextureRect(){ return _bg.textureRect; }
	public UnityEngine.Vector2 MyGetLocalTouchPosition( FTouch t) {return _bg.GetLocalTouchPosition(t); }
	public float GetWidth(){ return _bg.width; }
	public float GetHeight(){ return _bg.height; }
	#endregion
}
