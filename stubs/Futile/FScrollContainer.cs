// Stand-in for Futile's scrolling container (see Futile.cs).
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// A view of the given size centred on its position. A drag moves the content up or down, kept so
/// that the content, centred on 0, never leaves the view with a gap: every row can be reached.
/// </summary>
public class FScrollContainer : FContainer, FSingleTouchableInterface
{
	private float _width;
	private float _height;
	private float _contentHeight;
	private Vector2 _lastTouch;

	public FContainer contentContainer = new FContainer();

	public FScrollContainer(float width, float height)
	{
		_width = width;
		_height = height;
		_contentHeight = height;
		AddChild(contentContainer);
		EnableSingleTouch();
	}

	public void SetContentSize(float width, float height)
	{
		_contentHeight = height;
	}

	public bool HandleSingleTouchBegan(FTouch touch)
	{
		Vector2 p = GlobalToLocal(touch.position);
		_lastTouch = touch.position;
		return new Rect(-_width / 2f, -_height / 2f, _width, _height).Contains(p);
	}

	public void HandleSingleTouchMoved(FTouch touch)
	{
		float limit = Math.Max(0f, (_contentHeight - _height) / 2f);
		float dy = (touch.position.y - _lastTouch.y) / GlobalScale().y;
		_lastTouch = touch.position;
		contentContainer.y = Math.Max(-limit, Math.Min(limit, contentContainer.y + dy));
	}

	public void HandleSingleTouchEnded(FTouch touch)
	{
		HandleSingleTouchMoved(touch);
	}

	public void HandleSingleTouchCanceled(FTouch touch)
	{
	}
}
