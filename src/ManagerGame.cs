/*
 * Holds the player's chosen hero, colour theme and ice cream set, plus a flag for whether enough
 * games have been played. Start reads each value from PlayerPrefs and caches it in a field. Store
 * item IDs map to enum values through paired Get and Set methods, and each setter writes the field
 * and its key together so the choice survives restarts. ManagerAds reads the games flag to decide
 * whether to show interstitials.
 */
using UnityEngine;

public class ManagerGame : MonoBehaviour
{
	private HeroType HERO_TYPE;
	private ColorTheme COLOR_THEME;
	private IceCreamSet ICECREAM_SET;
	
	private bool GAMESENOUGHT;
	
	private void Start()
	{
		if (!PlayerPrefs.HasKey("Hero"))
		{
			PlayerPrefs.SetInt("Hero", 0);
		}
		
		// Stored ints are cast straight to the enums, so the enum values must keep their numbers;
		// 0 is the default for each key.
		HERO_TYPE = (HeroType) PlayerPrefs.GetInt("Hero");
		
		if (!PlayerPrefs.HasKey("Theme"))
		{
			PlayerPrefs.SetInt("Theme", 0);
		}
		
		COLOR_THEME = (ColorTheme) PlayerPrefs.GetInt("Theme");
		
		if (!PlayerPrefs.HasKey("IceCreamSet"))
		{
			PlayerPrefs.SetInt("IceCreamSet", 0);
		}
		
		ICECREAM_SET = (IceCreamSet) PlayerPrefs.GetInt("IceCreamSet");
		
		if (!PlayerPrefs.HasKey("GamesPlayed"))
		{
			PlayerPrefs.SetInt("GamesPlayed", 0);
		}
		
		// More than 3 stored games sets the flag at load, which matches the threshold in
		// IncrementGamesEnought.
		if (PlayerPrefs.GetInt("GamesPlayed") > 3)
		{
			GAMESENOUGHT = true;
		}
	}
	
	//
	// Hero
	//
	
	public HeroType GetHeroTypeFromID (string ID)
	{
		if (ID == "SPHKitty")
		{
			return HeroType.Cat;
		}
		
		if (ID == "SPHPuppy")
		{
			return HeroType.Dog;
		}
		
		if (ID == "SPHSheepy")
		{
			return HeroType.Sheep;
		}
		
		if (ID == "SPHPiggy")
		{
			return HeroType.Pig;
		}
		
		if (ID == "SPHBatty")
		{
			return HeroType.Batty;
		}
		
		if (ID == "SPHRudolf")
		{
			return HeroType.Rudolf;
		}
		
		// An unknown ID returns HeroType.NONE, while SetHeroTypeFromID ignores it and keeps the
		// current hero.
		return HeroType.NONE;
	}
	
	public void SetHeroTypeFromID (string ID)
	{
		if (ID == "SPHKitty")
		{
			SetHeroType(HeroType.Cat);
		}
		
		else if (ID == "SPHPuppy")
		{
			SetHeroType(HeroType.Dog);
		}
		
		else if (ID == "SPHSheepy")
		{
			SetHeroType(HeroType.Sheep);
		}
		
		else if (ID == "SPHPiggy")
		{
			SetHeroType(HeroType.Pig);
		}
		
		else if (ID == "SPHBatty")
		{
			SetHeroType(HeroType.Batty);
		}
		
		else if (ID == "SPHRudolf")
		{
			SetHeroType(HeroType.Rudolf);
		}
	}
	
	public void SetHeroType (HeroType ht)
	{
		HERO_TYPE = ht;
		// Stored as the enum's int value, which the cast in Start reads back.
		PlayerPrefs.SetInt("Hero", (int) HERO_TYPE);
	}
	
	public HeroType GetHeroType ()
	{
		return HERO_TYPE;
	}
	
	//
	// Color
	//
	
	public ColorTheme GetColorThemeFromID (string ID)
	{
		if (ID == "SPBStripes")
		{
			return ColorTheme.Standard;
		}
		
		if (ID == "SPBPinky")
		{
			return ColorTheme.Pinky;
		}
		
		if (ID == "SPBHalloween")
		{
			return ColorTheme.Halloween;
		}
		
		if (ID == "SPBXMas")
		{
			return ColorTheme.XMas;
		}
		
		if (ID == "SPBPaws")
		{
			return ColorTheme.Paws;
		}
		
		if (ID == "SPBGreenHills")
		{
			return ColorTheme.GreenHills;
		}
		
		// An unrecognised ID gives NONE; under NONE, ManagerColor.Get returns black for the button
		// colours.
		return ColorTheme.NONE;
	}
	
	/// <summary>
	/// An unknown ID leaves the theme unchanged.
	/// </summary>
	public void SetColorThemeFromID (string ID)
	{
		if (ID == "SPBStripes")
		{
			SetColorTheme(ColorTheme.Standard);
		}
		
		else if (ID == "SPBPinky")
		{
			SetColorTheme(ColorTheme.Pinky);
		}
		
		else if (ID == "SPBHalloween")
		{
			SetColorTheme(ColorTheme.Halloween);
		}
		
		else if (ID == "SPBXMas")
		{
			SetColorTheme(ColorTheme.XMas);
		}
		
		else if (ID == "SPBPaws")
		{
			SetColorTheme(ColorTheme.Paws);
		}
		
		else if (ID == "SPBGreenHills")
		{
			SetColorTheme(ColorTheme.GreenHills);
		}
	}
	
	public void SetColorTheme (ColorTheme ct)
	{
		COLOR_THEME = ct;
		PlayerPrefs.SetInt("Theme", (int) COLOR_THEME);
	}
	public ColorTheme GetColorTheme ()
	{
		return COLOR_THEME;
	}
	
	//
	// IceCreamSet
	//
	
	public IceCreamSet GetIceCreamSetFromID (string ID)
	{
		if (ID == "SPIOnAStick")
		{
			return IceCreamSet.Stick;
		}
		
		if (ID == "SPIScoops")
		{
			return IceCreamSet.Scoops;
		}
		
		if (ID == "SPIItalian")
		{
			return IceCreamSet.Italian;
		}
		
		if (ID == "SPIFroyo")
		{
			return IceCreamSet.Froyo;
		}
		
		// As with heroes and themes, an unknown ID gives NONE here, and SetIceCreamSetFromID
		// ignores it.
		return IceCreamSet.NONE;
	}
	
	public void SetIceCreamSetFromID (string ID)
	{
		if (ID == "SPIOnAStick")
		{
			SetIceCreamSet(IceCreamSet.Stick);
		}
		
		else if (ID == "SPIScoops")
		{
			SetIceCreamSet(IceCreamSet.Scoops);
		}
		
		else if (ID == "SPIItalian")
		{
			SetIceCreamSet(IceCreamSet.Italian);
		}
		
		else if (ID == "SPIFroyo")
		{
			SetIceCreamSet(IceCreamSet.Froyo);
		}
	}
	
	public void SetIceCreamSet (IceCreamSet ics)
	{
		ICECREAM_SET = ics;
		PlayerPrefs.SetInt("IceCreamSet", (int) ICECREAM_SET);
	}
	
	public IceCreamSet GetIceCreamSet ()
	{
		return ICECREAM_SET;
	}
	
	//
	// Games enough
	//
	
	public bool GetGamesEnought ()
	{
		return GAMESENOUGHT;
	}
	
	public void IncrementGamesEnought ()
	{
		int numGames = PlayerPrefs.GetInt("GamesPlayed");
		numGames++;
		
		// Once the flag is set, the counter is no longer saved. For example, a stored 3 becomes 4
		// here, is saved and sets the flag; later calls change nothing.
		if (!GAMESENOUGHT)
		{
			PlayerPrefs.SetInt("GamesPlayed", numGames);
			
			if (numGames > 3)
			{
				GAMESENOUGHT = true;
			}
		}
	}
}
