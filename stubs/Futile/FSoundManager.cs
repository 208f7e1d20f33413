// Stand-in for Futile's sound manager (see Futile.cs): there is no audio here, a played sound is
// printed.
using System;

public static class FSoundManager
{
	public static void PreloadSound(string resourceName)
	{
	}

	public static void PlaySound(string resourceName)
	{
		Console.WriteLine("sound: " + resourceName);
	}
}
