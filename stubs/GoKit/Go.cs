// Stand-in for the GoKit tween library, written from its callers in src/: tweens of an object's
// float properties, delays and chains, advanced once a frame by the frame's time.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The driver: a component on the scene's GameObject whose Update advances every running tween.
/// </summary>
public class Go : MonoBehaviour
{
	internal static readonly List<AbstractTween> _tweens = new List<AbstractTween>();

	/// <summary>
	/// A new driver is a new scene: the tweens of the one before are gone with it.
	/// </summary>
	private void Awake()
	{
		_tweens.Clear();
	}

	private void Update()
	{
		foreach (AbstractTween tween in _tweens.ToArray())
		{
			if (_tweens.Contains(tween) && tween.Advance(Time.deltaTime))
			{
				_tweens.Remove(tween);
			}
		}
	}

	internal static void Add(AbstractTween tween)
	{
		tween.Reset();
		_tweens.Add(tween);
	}

	/// <summary>
	/// Starts a tween at once.
	/// </summary>
	public static Tween to(object target, float duration, TweenConfig config)
	{
		Tween tween = new Tween(target, duration, config);
		Add(tween);
		return tween;
	}

	/// <summary>
	/// Stops the target's tweens where they are, without completing them.
	/// </summary>
	public static void killAllTweensWithTarget(object target)
	{
		_tweens.RemoveAll(t => t is Tween tween && tween.target == target);
	}
}
