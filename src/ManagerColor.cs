/*
 * Resolves a named UI colour to an RGB value, using the active colour theme from ManagerGame for
 * the two button colours. It is called statically and needs Main's managers to exist first.
 */
using UnityEngine;

public class ManagerColor
{
	public static ColorTheme _colorTheme = ColorTheme.Standard;
	
	/// <summary>
	/// The private constructor leaves the static Get as the only way to use this class.
	/// </summary>
	private ManagerColor(){}
	
	public static Color Get(MyColor color)
	{
		// The theme is read on every call, so a theme change applies from the next Get onward.
		ColorTheme ct = Main.MANAGER_GAME.GetColorTheme();
		// Black is the fallback: a theme with no branch, such as NONE, leaves the button colours
		// black.
		Color c = Color.black;
		
		// ButtonBackground
		// ButtonInside
		// IceCreamSelectedRight
		// IceCreamSelectedWrong
		// HeartActive
		// HeartInactive
		// DescriptionText
		// MoneyReal
		// MoneyCoins
		
		switch (color)
		{
			case MyColor.ButtonBackground:
				
				if (ct == ColorTheme.Standard)
				{
					c = Helper.RGB(255, 255, 255);
				}
				
				if (ct == ColorTheme.Pinky)
				{
					c = Helper.RGB(242, 242, 242);
				}
				
				if (ct == ColorTheme.Halloween)
				{
					c = Helper.RGB(255, 248, 230);
				}
				
				if (ct == ColorTheme.XMas)
				{
					c = Helper.RGB(255, 255, 255);
				}
				
				if (ct == ColorTheme.Paws)
				{
					c = Helper.RGB(255, 230, 200);
				}
				
				if (ct == ColorTheme.GreenHills)
				{
					c = Helper.RGB(255, 241, 182);
				}
				
				break;
			
			case MyColor.ButtonInside:
				
				if (ct == ColorTheme.Standard)
				{
					c = Helper.RGB(248, 98, 144);
				}
				
				if (ct == ColorTheme.Pinky)
				{
					c = Helper.RGB(250, 148, 194);
				}
				
				if (ct == ColorTheme.Halloween)
				{
					c = Helper.RGB(165, 68, 156);
				}
				
				if (ct == ColorTheme.XMas)
				{
					c = Helper.RGB(232, 24, 24);
				}
				
				if (ct == ColorTheme.Paws)
				{
					c = Helper.RGB(104, 74, 52);
				}
				
				if (ct == ColorTheme.GreenHills)
				{
					c = Helper.RGB(88, 137, 41);
				}
				
				break;
			
			// From here on, the colours are the same under every theme.
			case MyColor.IceCreamSelectedRight:
				c = Helper.RGB(0, 255, 0);
				break;
		
			case MyColor.IceCreamSelectedWrong:
				c = Helper.RGB(255, 0, 0);
				break;
		
			case MyColor.HeartActive:
				c = Helper.RGB(180, 0, 0);
				break;
			
			case MyColor.HeartInactive:
				c = Helper.RGB(180, 180, 180);
				break;
		
			case MyColor.DescriptionText:
				c = Helper.RGB(100, 100, 100);
				break;
			
			case MyColor.MoneyReal:
				c = Helper.RGB(220, 220, 220);
				break;
			
			case MyColor.MoneyCoins:
				c = Helper.RGB(255, 231, 27);
				break;
		}
		
		return c;
	}
}
