// Stand-in for the Futile 2D framework, written from its callers in src/: a scene of nodes, touches
// and update handlers. Nothing is drawn (a renderer is not rebuilt); Render lists what a frame
// would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public class FResolutionLevel
{
	public float maxLength;
	public float displayScale;
	public float resourceScale;
	public string resourceSuffix;
}

public class FutileParams
{
	public List<FResolutionLevel> resLevels = new List<FResolutionLevel>();
	public Vector2 origin = new Vector2(0.5f, 0.5f);

	public FutileParams(bool supportsLandscapeLeft, bool supportsLandscapeRight, bool supportsPortrait, bool supportsPortraitUpsideDown)
	{
	}

	public FResolutionLevel AddResolutionLevel(float maxLength, float displayScale, float resourceScale, string resourceSuffix)
	{
		FResolutionLevel level = new FResolutionLevel { maxLength = maxLength, displayScale = displayScale, resourceScale = resourceScale, resourceSuffix = resourceSuffix };
		resLevels.Add(level);
		return level;
	}
}

/// <summary>
/// The screen in points: the pixels divided by the chosen level's display scale.
/// </summary>
public class FScreen
{
	public float width;
	public float height;
	public float halfWidth;
	public float halfHeight;
	public float displayScale;
	public Vector2 origin;

	public FScreen(float pixelWidth, float pixelHeight, float displayScale, Vector2 origin)
	{
		this.displayScale = displayScale;
		this.origin = origin;
		width = pixelWidth / displayScale;
		height = pixelHeight / displayScale;
		halfWidth = width / 2f;
		halfHeight = height / 2f;
	}

	/// <summary>
	/// A point of the screen in pixels, as the stage sees it: origin (0,0) is the bottom left.
	/// </summary>
	public Vector2 PixelToStage(Vector2 pixel)
	{
		return new Vector2(pixel.x / displayScale - origin.x * width, pixel.y / displayScale - origin.y * height);
	}
}

public class Futile : MonoBehaviour
{
	public static Futile instance;
	public static FScreen screen;
	public static FStage stage;
	public static FAtlasManager atlasManager;

	public Camera camera;

	private readonly Dictionary<int, FSingleTouchableInterface> _touchOwners = new Dictionary<int, FSingleTouchableInterface>();

	private void Awake()
	{
		instance = this;
		camera = new Camera();
	}

	/// <summary>
	/// Picks the first resolution level whose length covers the screen's longer side (else the
	/// largest), which sets the screen's size in points.
	/// </summary>
	public void Init(FutileParams fparams)
	{
		float length = Math.Max(Screen.width, Screen.height);
		FResolutionLevel level = fparams.resLevels.OrderBy(l => l.maxLength).FirstOrDefault(l => l.maxLength >= length) ?? fparams.resLevels.OrderBy(l => l.maxLength).Last();
		screen = new FScreen(Screen.width, Screen.height, level.displayScale, fparams.origin);
		stage = new FStage();
		atlasManager = new FAtlasManager();
	}

	/// <summary>
	/// Hands out the frame's touches, then runs the update handlers of the nodes on the stage.
	/// </summary>
	private void Update()
	{
		if (stage == null)
		{
			return;
		}
		List<FNode> nodes = stage.WalkInDrawOrder();
		FTouch[] touches = Input.touches.Select(t => new FTouch { fingerId = t.fingerId, position = screen.PixelToStage(t.position), deltaPosition = t.deltaPosition * (1f / screen.displayScale), deltaTime = Time.deltaTime, tapCount = t.tapCount, phase = t.phase }).ToArray();
		foreach (FTouch touch in touches)
		{
			HandleSingleTouch(touch, nodes);
		}
		if (touches.Length > 0)
		{
			foreach (FNode node in nodes)
			{
				if (node._isMultiTouchEnabled && node.IsOnStage() && node is FMultiTouchableInterface multi)
				{
					multi.HandleMultiTouch(touches);
				}
			}
		}
		foreach (FNode node in nodes)
		{
			if (node._updateHandler != null && node.IsOnStage())
			{
				node._updateHandler();
			}
		}
	}

	private void HandleSingleTouch(FTouch touch, List<FNode> nodes)
	{
		if (touch.phase == TouchPhase.Began)
		{
			foreach (FNode node in nodes.Where(n => n._isSingleTouchEnabled).OrderByDescending(n => n._depth).ToList())
			{
				if (node._isSingleTouchEnabled && node.IsOnStage() && node is FSingleTouchableInterface single && single.HandleSingleTouchBegan(touch))
				{
					_touchOwners[touch.fingerId] = single;
					break;
				}
			}
			return;
		}
		if (!_touchOwners.TryGetValue(touch.fingerId, out FSingleTouchableInterface owner))
		{
			return;
		}
		if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
		{
			owner.HandleSingleTouchMoved(touch);
			return;
		}
		_touchOwners.Remove(touch.fingerId);
		if (touch.phase == TouchPhase.Ended)
		{
			owner.HandleSingleTouchEnded(touch);
		}
		else
		{
			owner.HandleSingleTouchCanceled(touch);
		}
	}

	/// <summary>
	/// The renderer's stand-in: one line for each visible sprite, label and particle system, in
	/// drawing order, with its element or text, its centre on the screen, its size and colour.
	/// </summary>
	public static string Render()
	{
		StringBuilder sb = new StringBuilder();
		foreach (FNode node in stage.WalkInDrawOrder())
		{
			if (!node.IsShown())
			{
				continue;
			}
			string line = node.Describe();
			if (line != null)
			{
				sb.Append(line).Append('\n');
			}
		}
		return sb.ToString();
	}

	internal static string Format(float f)
	{
		return Math.Round(f).ToString(CultureInfo.InvariantCulture);
	}

	internal static string Format(Color c)
	{
		return "#" + ((int)Math.Round(c.r * 255)).ToString("X2") + ((int)Math.Round(c.g * 255)).ToString("X2") + ((int)Math.Round(c.b * 255)).ToString("X2");
	}
}
