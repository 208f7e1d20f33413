// Stand-in for GoKit's tweens and chains (see Go.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public abstract class AbstractTween
{
	/// <summary>
	/// Sets the tween to run from its start again.
	/// </summary>
	internal abstract void Reset();

	/// <summary>
	/// Moves the tween on by the given time; true once it has completed.
	/// </summary>
	internal abstract bool Advance(float deltaTime);
}

/// <summary>
/// Moves each named float property of its target, linearly, from the value it has when the tween
/// begins (after its delay) to the end value (relative: by the value), then runs its completion.
/// </summary>
public class Tween : AbstractTween
{
	internal readonly object target;
	private readonly float _duration;
	private readonly TweenConfig _config;
	private float _elapsed;
	private float[] _from;

	public Tween(object target, float duration, TweenConfig config)
	{
		this.target = target;
		_duration = duration;
		_config = config;
	}

	private PropertyInfo Property(string name)
	{
		return target.GetType().GetProperty(name);
	}

	internal override void Reset()
	{
		_elapsed = 0f;
		_from = null;
	}

	internal override bool Advance(float deltaTime)
	{
		_elapsed += deltaTime;
		float time = _elapsed - _config.delay;
		if (time < 0f)
		{
			return false;
		}
		if (_from == null)
		{
			_from = _config.props.Select(p => (float)Property(p.name).GetValue(target)).ToArray();
		}
		float done = _duration <= 0f ? 1f : Math.Min(1f, time / _duration);
		for (int i = 0; i < _from.Length; i++)
		{
			TweenConfig.FloatProp p = _config.props[i];
			float end = p.isRelative ? _from[i] + p.value : p.value;
			Property(p.name).SetValue(target, _from[i] + (end - _from[i]) * done);
		}
		if (done < 1f)
		{
			return false;
		}
		if (_config.onCompleteHandler != null)
		{
			_config.onCompleteHandler(this);
		}
		return true;
	}
}

/// <summary>
/// Runs its items one after another; a tween that stands in it twice runs, and completes, twice.
/// </summary>
public class TweenChain : AbstractTween
{
	private class Delay : AbstractTween
	{
		private readonly float _seconds;
		private float _elapsed;

		public Delay(float seconds)
		{
			_seconds = seconds;
		}

		internal override void Reset()
		{
			_elapsed = 0f;
		}

		internal override bool Advance(float deltaTime)
		{
			_elapsed += deltaTime;
			return _elapsed >= _seconds;
		}
	}

	private readonly List<AbstractTween> _items = new List<AbstractTween>();
	private int _current;

	public TweenChain append(AbstractTween tween)
	{
		_items.Add(tween);
		return this;
	}

	public TweenChain appendDelay(float seconds)
	{
		_items.Add(new Delay(seconds));
		return this;
	}

	public void play()
	{
		Go.Add(this);
	}

	internal override void Reset()
	{
		_current = 0;
		if (_items.Count > 0)
		{
			_items[0].Reset();
		}
	}

	internal override bool Advance(float deltaTime)
	{
		if (_current < _items.Count && _items[_current].Advance(deltaTime))
		{
			_current++;
			if (_current < _items.Count)
			{
				_items[_current].Reset();
			}
		}
		return _current >= _items.Count;
	}
}
