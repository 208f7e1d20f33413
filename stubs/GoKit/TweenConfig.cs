// Stand-in for GoKit's tween settings (see Go.cs).
using System;
using System.Collections.Generic;

/// <summary>
/// Holds what a Tween reads: float targets, delay and completion handler; each setter returns the
/// config for chaining.
/// </summary>
public class TweenConfig
{
	internal class FloatProp
	{
		public string name;
		public float value;
		public bool isRelative;
	}

	internal readonly List<FloatProp> props = new List<FloatProp>();
	internal float delay;
	internal Action<AbstractTween> onCompleteHandler;

	public TweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
	{
		props.Add(new FloatProp { name = propertyName, value = endValue, isRelative = isRelative });
		return this;
	}

	public TweenConfig setDelay(float seconds)
	{
		delay = seconds;
		return this;
	}

	public TweenConfig onComplete(Action<AbstractTween> handler)
	{
		onCompleteHandler = handler;
		return this;
	}
}
