// Stand-in for Futile's particle system (see Futile.cs): particles live out their lifetime.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only counts down each particle's lifetime by the frame time; unlike Futile, which moves, scales,
/// turns and tints drawn particles, the definition's other fields go unused here.
/// </summary>
public class FParticleDefinition
{
	public string elementName;
	public float x;
	public float y;
	public float speedX;
	public float speedY;
	public float lifetime;
	public float startScale;
	public float endScale;
	public float startRotation;
	public float endRotation;
	public Color startColor;
	public Color endColor;

	public FParticleDefinition(string elementName)
	{
		this.elementName = elementName;
	}
}

/// <summary>
/// Holds at most maxParticleCount at once: a particle added to a full system is dropped.
/// </summary>
public class FParticleSystem : FNode
{
	private int _maxParticleCount;
	private readonly List<float> _timeLeft = new List<float>();
	private string _elementName;

	public FParticleSystem(int maxParticleCount)
	{
		_maxParticleCount = maxParticleCount;
		ListenForUpdate(Update);
	}

	public void AddParticle(FParticleDefinition definition)
	{
		Futile.atlasManager.GetElementWithName(definition.elementName);
		_elementName = definition.elementName;
		if (_timeLeft.Count < _maxParticleCount)
		{
			_timeLeft.Add(definition.lifetime);
		}
	}

	private void Update()
	{
		for (int i = _timeLeft.Count - 1; i >= 0; i--)
		{
			_timeLeft[i] -= Time.deltaTime;
			if (_timeLeft[i] <= 0f)
			{
				_timeLeft.RemoveAt(i);
			}
		}
	}

	internal override string Describe()
	{
		if (_timeLeft.Count == 0)
		{
			return null;
		}
		Vector2 p = LocalToGlobal(new Vector2(0f, 0f));
		return "particles " + _elementName + " " + Futile.Format(p.x) + "," + Futile.Format(p.y) + " " + _timeLeft.Count;
	}
}
