/*
 * Static helpers for building Unity colors from 0-255 components and for random signs and
 * booleans.
 */
using UnityEngine;

public class Helper 
{
	
	private Helper()
	{
		
	}
	
	public static Color RGBA(int r, int g, int b, int a)
	{
		// Each component is divided by 255, so RGBA(255, 128, 0, 255) gives roughly (1, 0.502, 0,
		// 1).
		return new Color(r/255f, g/255f, b/255f, a/255f);
	}
	
	public static Color RGBA(float r, float g, float b, float a)
	{
		return new Color(r/255f, g/255f, b/255f, a/255f);
	}
	
	public static Color RGB(int r, int g, int b)
	{
		return new Color(r/255f, g/255f, b/255f);
	}
	
	public static Color RGB(float r, float g, float b)
	{
		return new Color(r/255f, g/255f, b/255f);
	}
	
	
	public static int randomPlusMinusOne()
	{
		// A result of 0 maps to -1 and any other result to 1.
		int a = RXRandom.Range(0, 2);
		if(a == 0) return -1;
		return 1;	
	}
	
	public static float randomPlusMinusOneFloat()
	{
		int a = RXRandom.Range(0, 2);
		if(a == 0) return -1f;
		return 1f;	
	}
	
	public static bool randomTrueFalse()
	{
		int a = RXRandom.Range(0, 2);
		if(a == 0) return false;
		return true;	
	}
	
}
