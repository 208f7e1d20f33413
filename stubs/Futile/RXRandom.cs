// Stand-in for Futile's random helpers (see Futile.cs).
using System;

public static class RXRandom
{
	private static readonly Random _random = new Random();

	/// <summary>
	/// Ints: from low up to high, high excluded.
	/// </summary>
	public static int Range(int low, int high)
	{
		return _random.Next(low, high);
	}

	/// <summary>
	/// Floats: between the two bounds, given in either order.
	/// </summary>
	public static float Range(float low, float high)
	{
		return low + (high - low) * (float)_random.NextDouble();
	}

	public static float Float(float max)
	{
		return max * (float)_random.NextDouble();
	}

	public static int Int(int max)
	{
		return _random.Next(max);
	}
}
