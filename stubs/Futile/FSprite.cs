// Stand-in for Futile's sprites and labels (see Futile.cs): sizes come from the atlas elements.
using System;
using System.Linq;
using UnityEngine;

public class FSprite : FNode
{
	protected FAtlasElement _element;
	protected float _anchorX = 0.5f;
	protected float _anchorY = 0.5f;
	protected Color _color = Color.white;

	public FSprite(string elementName)
	{
		_element = Futile.atlasManager.GetElementWithName(elementName);
	}

	public FAtlasElement element { get { return _element; } set { _element = value; } }

	public Color color { get { return _color; } set { _color = value; } }

	protected virtual float localWidth { get { return _element.width; } }
	protected virtual float localHeight { get { return _element.height; } }

	/// <summary>
	/// The element's rectangle in the sprite's own points, around its anchor.
	/// </summary>
	public Rect textureRect { get { return new Rect(-_anchorX * localWidth, -_anchorY * localHeight, localWidth, localHeight); } }

	public float width { get { return _scaleX * localWidth; } }
	public float height { get { return _scaleY * localHeight; } }

	public void SetAnchor(float newX, float newY)
	{
		_anchorX = newX;
		_anchorY = newY;
	}

	public Vector2 GetLocalTouchPosition(FTouch touch)
	{
		return GlobalToLocal(touch.position);
	}

	internal override string Describe()
	{
		return DescribeRect("sprite", _element.name, textureRect, _color);
	}
}

/// <summary>
/// An element tiled over a given size.
/// </summary>
public class FRepeatSprite : FSprite
{
	private float _width;
	private float _height;

	public FRepeatSprite(string elementName, float width, float height) : base(elementName)
	{
		_width = width;
		_height = height;
	}

	protected override float localWidth { get { return _width; } }
	protected override float localHeight { get { return _height; } }
}

/// <summary>
/// Shows the left part of its element: wipeLeftAmount 1 is all of it, 0 none.
/// </summary>
public class FWipeSprite : FSprite
{
	public float wipeLeftAmount = 1f;

	public FWipeSprite(string elementName) : base(elementName)
	{
	}

	internal override string Describe()
	{
		Rect r = textureRect;
		return DescribeRect("sprite", _element.name, new Rect(r.x, r.y, r.width * wipeLeftAmount, r.height), _color);
	}
}

/// <summary>
/// Shows a pie slice of its element, percentage 1 being all of it.
/// </summary>
public class FRadialWipeSprite : FSprite
{
	public bool isClockwise;
	public float baseAngle;
	public float percentage;

	public FRadialWipeSprite(string elementName, bool isClockwise, float baseAngle, float percentage) : base(elementName)
	{
		this.isClockwise = isClockwise;
		this.baseAngle = baseAngle;
		this.percentage = percentage;
	}

	internal override string Describe()
	{
		return base.Describe() + " " + Math.Round(Math.Max(0f, percentage) * 100) + "%";
	}
}

public class FLetterQuad
{
}

/// <summary>
/// Text in a font whose letters all take the font's width; lines split at '\n'.
/// </summary>
public class FLabel : FNode
{
	private FFont _font;
	private string _text;
	private FLabelAlignment _alignment = FLabelAlignment.Center;
	private float _anchorX = 0.5f;
	private float _anchorY = 0.5f;

	public Color color = Color.white;

	public FLabel(string fontName, string text)
	{
		_font = Futile.atlasManager.GetFontWithName(fontName);
		_text = text;
	}

	public string text { get { return _text; } set { _text = value; } }

	public FLabelAlignment alignment
	{
		get { return _alignment; }
		set
		{
			_alignment = value;
			if (value == FLabelAlignment.Left) _anchorX = 0f;
			if (value == FLabelAlignment.Center) _anchorX = 0.5f;
			if (value == FLabelAlignment.Right) _anchorX = 1f;
		}
	}

	public void SetAnchor(float newX, float newY)
	{
		_anchorX = newX;
		_anchorY = newY;
		_alignment = FLabelAlignment.Custom;
	}

	public Rect textRect
	{
		get
		{
			string[] lines = _text.Split('\n');
			float w = lines.Max(l => l.Length) * _font.charWidth;
			float h = lines.Length * _font.lineHeight;
			return new Rect(-_anchorX * w, -_anchorY * h, w, h);
		}
	}

	internal override string Describe()
	{
		if (_text.Length == 0)
		{
			return null;
		}
		return DescribeRect("label", "\"" + _text.Replace("\n", "\\n") + "\"", textRect, color);
	}
}
