// Stand-in for Futile's nodes and containers (see Futile.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FNode
{
	protected float _x;
	protected float _y;
	protected float _scaleX = 1f;
	protected float _scaleY = 1f;
	protected float _rotation;
	protected float _alpha = 1f;
	protected float _sortZ;
	protected bool _isVisible = true;

	internal FContainer _container;
	internal Action _updateHandler;
	internal bool _isSingleTouchEnabled;
	internal bool _isMultiTouchEnabled;
	internal int _depth;

	public float x { get { return _x; } set { _x = value; } }
	public float y { get { return _y; } set { _y = value; } }
	public float scaleX { get { return _scaleX; } set { _scaleX = value; } }
	public float scaleY { get { return _scaleY; } set { _scaleY = value; } }
	public float scale { get { return _scaleX; } set { _scaleX = value; _scaleY = value; } }
	public float rotation { get { return _rotation; } set { _rotation = value; } }
	public float alpha { get { return _alpha; } set { _alpha = Math.Max(0f, Math.Min(1f, value)); } }
	public float sortZ { get { return _sortZ; } set { _sortZ = value; } }
	public bool isVisible { get { return _isVisible; } set { _isVisible = value; } }

	/// <summary>
	/// Ranks single-touch nodes: the one drawn later, on top, ranks higher.
	/// </summary>
	public int touchPriority { get { return _depth; } }

	public void SetPosition(float newX, float newY)
	{
		_x = newX;
		_y = newY;
	}

	public void SetPosition(Vector2 newPosition)
	{
		SetPosition(newPosition.x, newPosition.y);
	}

	public Vector2 GetPosition()
	{
		return new Vector2(_x, _y);
	}

	public void RemoveFromContainer()
	{
		if (_container != null)
		{
			_container.RemoveChild(this);
		}
	}

	/// <summary>
	/// One handler a node: a later call replaces it. It runs each frame while the node is on the
	/// stage.
	/// </summary>
	public void ListenForUpdate(Action handler)
	{
		_updateHandler = handler;
	}

	public void EnableSingleTouch() { _isSingleTouchEnabled = true; }
	public void DisableSingleTouch() { _isSingleTouchEnabled = false; }
	public void EnableMultiTouch() { _isMultiTouchEnabled = true; }
	public void DisableMultiTouch() { _isMultiTouchEnabled = false; }

	public bool IsOnStage()
	{
		FNode node = this;
		while (node._container != null)
		{
			node = node._container;
		}
		return node == Futile.stage;
	}

	internal bool IsShown()
	{
		float a = 1f;
		for (FNode node = this; node != null; node = node._container)
		{
			if (!node._isVisible)
			{
				return false;
			}
			a *= node._alpha;
		}
		return a > 0f;
	}

	/// <summary>
	/// From this node's own space into its container's: scale, then rotate (clockwise, in
	/// degrees), then move.
	/// </summary>
	private Vector2 ToParent(Vector2 p)
	{
		double r = -_rotation * Math.PI / 180.0;
		float sx = p.x * _scaleX;
		float sy = p.y * _scaleY;
		return new Vector2((float)(sx * Math.Cos(r) - sy * Math.Sin(r)) + _x, (float)(sx * Math.Sin(r) + sy * Math.Cos(r)) + _y);
	}

	private Vector2 FromParent(Vector2 p)
	{
		double r = _rotation * Math.PI / 180.0;
		float dx = p.x - _x;
		float dy = p.y - _y;
		return new Vector2((float)(dx * Math.Cos(r) - dy * Math.Sin(r)) / _scaleX, (float)(dx * Math.Sin(r) + dy * Math.Cos(r)) / _scaleY);
	}

	public Vector2 LocalToGlobal(Vector2 local)
	{
		Vector2 p = local;
		for (FNode node = this; node != null; node = node._container)
		{
			p = node.ToParent(p);
		}
		return p;
	}

	public Vector2 GlobalToLocal(Vector2 global)
	{
		List<FNode> chain = new List<FNode>();
		for (FNode node = this; node != null; node = node._container)
		{
			chain.Insert(0, node);
		}
		Vector2 p = global;
		foreach (FNode node in chain)
		{
			p = node.FromParent(p);
		}
		return p;
	}

	internal Vector2 GlobalScale()
	{
		float sx = 1f;
		float sy = 1f;
		for (FNode node = this; node != null; node = node._container)
		{
			sx *= node._scaleX;
			sy *= node._scaleY;
		}
		return new Vector2(Math.Abs(sx), Math.Abs(sy));
	}

	/// <summary>
	/// The node's line in the frame listing; null for a node that draws nothing itself.
	/// </summary>
	internal virtual string Describe()
	{
		return null;
	}

	/// <summary>
	/// The line of a drawn rectangle: its centre on the screen and its size there.
	/// </summary>
	internal string DescribeRect(string kind, string name, Rect rect, Color color)
	{
		Vector2 c = LocalToGlobal(rect.center);
		Vector2 s = GlobalScale();
		return kind + " " + name + " " + Futile.Format(c.x) + "," + Futile.Format(c.y) + " " + Futile.Format(rect.width * s.x) + "x" + Futile.Format(rect.height * s.y) + " " + Futile.Format(color);
	}
}

public class FContainer : FNode
{
	protected List<FNode> _childNodes = new List<FNode>();

	public bool shouldSortByZ;

	/// <summary>
	/// A node in another container moves here; one already here moves to the top.
	/// </summary>
	public void AddChild(FNode node)
	{
		if (node._container != null)
		{
			node._container.RemoveChild(node);
		}
		node._container = this;
		_childNodes.Add(node);
	}

	public void RemoveChild(FNode node)
	{
		if (node == null || node._container != this)
		{
			return;
		}
		node._container = null;
		_childNodes.Remove(node);
	}

	public void RemoveAllChildren()
	{
		foreach (FNode node in _childNodes)
		{
			node._container = null;
		}
		_childNodes.Clear();
	}

	public int GetChildCount()
	{
		return _childNodes.Count;
	}

	public FNode GetChildAt(int index)
	{
		return _childNodes[index];
	}

	/// <summary>
	/// Children in drawing order: by sortZ when asked for (ties keep their order), else as added.
	/// </summary>
	internal IEnumerable<FNode> ChildrenInDrawOrder()
	{
		return shouldSortByZ ? _childNodes.OrderBy(n => n.sortZ).ToList() : _childNodes.ToList();
	}
}

public class FStage : FContainer
{
	/// <summary>
	/// Every node on the stage in drawing order, each numbered by it for touchPriority.
	/// </summary>
	internal List<FNode> WalkInDrawOrder()
	{
		List<FNode> nodes = new List<FNode>();
		Walk(this, nodes);
		return nodes;
	}

	private static void Walk(FNode node, List<FNode> nodes)
	{
		node._depth = nodes.Count;
		nodes.Add(node);
		if (node is FContainer container)
		{
			foreach (FNode child in container.ChildrenInDrawOrder())
			{
				Walk(child, nodes);
			}
		}
	}
}
