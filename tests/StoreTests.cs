/*
 * Drives the store page through a session the way a user would: each test opens the store, taps
 * tabs and row buttons, and checks the coins, owned-goods flags, selections and achievement
 * counters left in PlayerPrefs, the printed output and the drawn listing. The helpers find a row
 * by its quoted name and tap the label beside it, so the tests depend on the store's layout rather
 * than on its types. Purchases with real money are paid only when the billing stub is told to pay
 * the next one. Several tests restart the session to check that values survive a restart.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The store, its goods, free coins, real money, kept progress and themes (jobs 11-14, 17, 18),
/// and the rules and faults they rest on.
/// </summary>
public class StoreTests
{
	/// <summary>
	/// X positions of the four tab icons along the top bar; Tab taps them at y 15.
	/// </summary>
	private const float CoinsTab = 105, SetsTab = 180, PetsTab = 255, BackgroundsTab = 330;

	/// <summary>
	/// Prefs are given on top of those that skip the EU notice and the tutorial, so the store opens
	/// straight from the menu.
	/// </summary>
	private static Session Store(params object[] prefs)
	{
		Session s = new Session(Session.Seen(prefs));
		s.ToMenu();
		s.TapOn("btn_store");
		Assert.Equal(PageType.Store, s.Page);
		return s;
	}

	private static void Tab(Session s, float x)
	{
		s.Tap(x, 15);
	}

	/// <summary>
	/// The label of the button on the row with this name: right of the row, just below the name.
	/// </summary>
	private static Drawn Button(Session s, string name)
	{
		// The row's name is matched as a quoted label, so this fails with the screen listing if
		// the row is not drawn, for instance when it is scrolled out of view.
		Drawn n = s.Find("\"" + name + "\"");
		// Takes the last label right of x 250 whose centre is 10 to 40 points below the name's y,
		// which is where the row's button text sits.
		return s.All().Last(d => d.line.StartsWith("label ") && d.x > 250 && d.y < n.y - 10 && d.y > n.y - 40);
	}

	private static void Press(Session s, string name)
	{
		Drawn b = Button(s, name);
		s.Tap(b.x, b.y);
	}

	private static bool Says(Session s, string start)
	{
		// Prefix match on label text, so a message can be checked without its full wording.
		return s.All().Any(d => d.name.StartsWith("\"" + start));
	}

	[Fact]
	public void StoreTabsBackEscapeScrollAndNoBilling()
	{
		using (Session s = Store())
		{
			Assert.True(s.Shows("bpu_coins_c") && s.Shows("bpu_icecream_g") && s.Shows("bpu_heros_g") && s.Shows("bpu_backgrounds_g"));
			Assert.All(s.All("bpu_bg"), d => Assert.InRange(d.y, 0, 40));
			Assert.True(s.Shows("\"Free coins\""));
			Tab(s, SetsTab);
			Assert.True(s.Shows("\"Scoops\"") && s.Shows("bpu_icecream_c"));
			Tab(s, PetsTab);
			Assert.True(s.Shows("\"Puppy\"") && s.Shows("bpu_heros_c"));
			Tab(s, BackgroundsTab);
			Assert.True(s.Shows("\"Pinky\"") && s.Shows("bpu_backgrounds_c"));
			Tab(s, CoinsTab);
			// Before scrolling, the button sits near the top edge at y under 55; dragging 250
			// points brings it between 90 and 600, where it can be tapped.
			Assert.True(Button(s, "Restore Purchases").y < 55);
			s.player.Drag(150, 300, 150, 550);
			s.Wait(0.3f);
			Drawn last = Button(s, "Restore Purchases");
			Assert.InRange(last.y, 90, 600);
			s.ClearOutput();
			s.Tap(last.x, last.y);
			// Only the tap sound is required here, so the tap is handled while the billing stub
			// reports nothing.
			Assert.Contains("sound: tap2", s.Output);
			s.Escape();
			Assert.Equal(PageType.Menu, s.Page);
			s.TapOn("btn_store");
			s.TapOn("bpu_back");
			Assert.Equal(PageType.Menu, s.Page);
		}
		using (Session s = new Session(Session.Seen()))
		{
			s.ToMenu();
			// The store manager's error flag is set before the store opens, so the coins tab is
			// built without its goods.
			Main.MANAGER_STORE._connectionError = true;
			s.TapOn("btn_store");
			Assert.Equal(PageType.Store, s.Page);
			Assert.False(s.Shows("bpu_coins_g") || s.Shows("bpu_coins_c"));
			Assert.True(Says(s, "Can't connect to the store."));
			// The other tabs still load while the coins goods are missing.
			Assert.True(s.Shows("\"Scoops\""));
			s.TapOn("bpu_ok");
			Assert.False(Says(s, "Can't connect"));
		}
	}

	[Fact]
	public void BuyGoodsWithCoinsSelectThemAndUseThem()
	{
		using (Session s = Store("Coins", 5000))
		{
			Tab(s, SetsTab);
			Press(s, "Scoops");
			// With 5000 coins, buying Scoops leaves 1000, so it costs 4000; the first press buys
			// it and the next press selects it.
			Assert.Equal(1000, s.Coins);
			Assert.Equal(1, PlayerPrefs.GetInt("SPIScoops"));
			Assert.Contains("playgames: achievement unlocked ACHIEVEMENT_ID_LETITSCOOPS", s.Output);
			Assert.Equal("\"Select\"", Button(s, "Scoops").name);
			Press(s, "Scoops");
			Assert.Equal("\"Selected\"", Button(s, "Scoops").name);
			Press(s, "Italian");
			Assert.Equal(1000, s.Coins);
			// Italian costs more than the 1000 left, so coins stay at 1000 and the message box
			// opens; closing it switches to the coins tab.
			Assert.True(Says(s, "Not enought coins."));
			s.TapOn("bpu_ok");
			Assert.True(s.Shows("\"Free coins\"") && s.Shows("bpu_coins_c"));
			Tab(s, BackgroundsTab);
			Assert.Contains(s.All("store_up"), d => d.line.EndsWith("#F86290"));
			Press(s, "Pinky");
			// Pinky costs exactly the 1000 left: the first press buys it and the second selects
			// it, which recolours the top bar and store_up from the standard colour to the Pinky
			// one.
			Press(s, "Pinky");
			Assert.Equal(0, s.Coins);
			Assert.Contains("playgames: achievement unlocked ACHIEVEMENT_ID_SEEINGPINK", s.Output);
			Assert.True(s.All("store_up").All(d => d.line.EndsWith("#FA94C2") || d.line.EndsWith("#F2F2F2")));
			Assert.True(s.All("bpu_bg").All(d => d.line.EndsWith("#FA94C2")));
			s.Escape();
			s.TapOn("btn_play");
			Assert.Equal(PageType.Game, s.Page);
			s.Wait(1f);
			List<Drawn> treats = s.All().Where(d => d.name.StartsWith("ic_")).ToList();
			Assert.NotEmpty(treats);
			// Treat sprites are named ic_<set>_<number>, so every treat starting with ic_1_ shows
			// the selected Scoops set is in play.
			Assert.All(treats, d => Assert.StartsWith("ic_1_", d.name));
		}
	}

	[Fact]
	public void FreeCoinsFromVideoLikeAndFollow()
	{
		using (Session s = Store())
		{
			// A free video gives 100 coins and uses one of the 10 daily rewards, leaving 9.
			Press(s, "Free coins");
			Assert.Contains("ad: AdColony rewarded video played", s.Output);
			Assert.Equal(100, s.Coins);
			Assert.Equal(9, PlayerPrefs.GetInt("CoinsRevardsAvailable"));
			Press(s, "Facebook");
			// The first press of a social row opens the page and pays 500, 100 + 500 = 600; the
			// second only opens it again, so the link is printed twice but the coins and
			// achievement are granted once.
			Press(s, "Facebook");
			Assert.Equal(600, s.Coins);
			Assert.Equal(2, s.Count("url: https://facebook.com/zenririo"));
			Assert.Equal(1, s.Count("playgames: achievement unlocked ACHIEVEMENT_ID_ICECREAMFRIEND"));
			Assert.Equal("\"Visit\"", Button(s, "Facebook").name);
			Press(s, "Twitter");
			Press(s, "Twitter");
			Assert.Equal(1100, s.Coins);
			Assert.Equal(2, s.Count("url: https://twitter.com/zenririo"));
			Assert.Equal(1, s.Count("playgames: achievement unlocked ACHIEVEMENT_ID_ICECREAMFOLLOWER"));
		}
	}

	[Fact]
	public void RealMoneyPacksDoublerUnlimitedAndRestore()
	{
		// No lives and a next-life time one minute ahead, so the lives count can only change
		// through the Unlimited Mode purchase.
		using (Session s = Store("LifesAvailable", 0, "LifeNextTime", Session.Ago(-1)))
		{
			s.player.Drag(150, 300, 150, 550);
			s.Wait(0.3f);
			Press(s, "Restore Purchases");
			// Without payNextPurchase the billing stub declines, so neither coins nor the Benefi
			// flag change.
			Press(s, "2000 coins");
			Assert.Contains("billing: not paid", s.Output);
			Assert.DoesNotContain("billing: paid", s.Output);
			Assert.Equal(0, s.Coins);
			Assert.Equal(0, PlayerPrefs.GetInt("Benefi"));
			foreach (int pack in new[] { 2000, 15000, 50000 })
			{
				int before = s.Coins;
				GoogleIAB.payNextPurchase();
				Press(s, pack + " coins");
				Assert.Equal(before + pack, s.Coins);
			}
			// Benefi is set to 1 once any pack has been paid.
			Assert.Equal(1, PlayerPrefs.GetInt("Benefi"));
			s.player.Drag(150, 500, 150, 250);
			s.Wait(0.3f);
			GoogleIAB.payNextPurchase();
			Press(s, "Coin Doubler");
			Assert.Equal(2, PlayerPrefs.GetInt("CoinsMulti"));
			Assert.Equal("\"Purchased\"", Button(s, "Coin Doubler").name);
			Press(s, "Free coins");
			// The packs give 2000 + 15000 + 50000 = 67000; after the doubler sets the multiplier
			// to 2, one video gives 2 × 100, making 67200.
			Assert.Equal(67200, s.Coins);
			s.player.Drag(150, 300, 150, 550);
			s.Wait(0.3f);
			GoogleIAB.payNextPurchase();
			Press(s, "Unlimited Mode");
			Assert.Equal(5, s.Lives);
			// Unlimited Mode fills lives to 5 and also unlocks these four goods.
			Assert.True(new[] { "SPIFroyo", "SPHRudolf", "SPBGreenHills", "SPBHalloween" }.All(id => PlayerPrefs.GetInt(id) == 1));
			s.Escape();
			s.TapOn("btn_play");
			Assert.Equal(PageType.Game, s.Page);
			// Starting a game keeps the count at 5, so a life is not taken away.
			Assert.Equal(5, s.Lives);
		}
	}

	[Fact]
	public void ProgressIsKeptAcrossRestarts()
	{
		using (Session s = new Session(Session.Seen("Coins", 1000)))
		{
			s.ToMenu();
			s.TapOn("btn_play");
			s.RightTreat();
			s.WrongTreat();
			s.Escape();
			int best = PlayerPrefs.GetInt("Points");
			Assert.True(best > 0);
			// One right treat earns the 10 coins the FirstSalary counter records.
			Assert.Equal(10, PlayerPrefs.GetInt("ACHI_FirstSalary"));
			Assert.Equal(PageType.Menu, s.Page);
			s.TapOn("btn_store");
			Tab(s, PetsTab);
			Press(s, "Puppy");
			Press(s, "Puppy");
			Tab(s, CoinsTab);
			Press(s, "Free coins");
			int coins = s.Coins;
			// Sound is turned off before the restart so the later check for no sound lines shows
			// the setting was kept.
			Main.MANAGER_SOUND.SetSound(false);
			s.Restart();
			s.ClearOutput();
			s.ToMenu();
			// The menu shows the best score that was saved before the restart.
			Assert.True(s.Shows("\"Best\"") && s.Shows("\"" + best + "\""));
			s.TapOn("btn_store");
			Assert.Equal(coins, Main.MANAGER_COINS.GetCoins());
			Assert.True(s.Shows("\"" + coins + "\""));
			Press(s, "Free coins");
			Assert.Equal(coins + 100, s.Coins);
			// The quota is still the one from before the restart, 9 minus this video, so 8.
			Assert.Equal(8, PlayerPrefs.GetInt("CoinsRevardsAvailable"));
			// Achievement progress already posted is not posted again after the restart.
			Assert.DoesNotContain("playgames: achievement", s.Output);
			Tab(s, PetsTab);
			Assert.Equal("\"Selected\"", Button(s, "Puppy").name);
			Assert.Equal("\"Buy\"", Button(s, "Sheepy").name);
			Assert.DoesNotContain("sound:", s.Output);
			s.Escape();
			s.TapOn("btn_play");
			Assert.True(s.Shows("hero_1"));
		}
	}

	[Fact]
	public void ThemesSetTheBackgroundAndColours()
	{
		using (Session s = Store("SPBPinky", 1, "SPBPaws", 1, "SPBGreenHills", 1, "SPBHalloween", 1))
		{
			Tab(s, BackgroundsTab);
			// Each entry gives the row name, the Theme pref value it stores, the background sprite
			// drawn full width, and the colour used for the top bar and store_up. Stripes comes
			// last so the store ends back on the standard theme.
			var themes = new[] { ("Pinky", 1, "Images/bg1", "#FA94C2"), ("Halloween", 2, "Images/bg2", "#A5449C"), ("Paws", 4, "Images/bg3", "#684A34"), ("X-Mas", 3, "bg_winter", "#E81818"), ("Green Hills", 5, "bg_farm", "#588929"), ("Stripes", 0, "Images/bg0", "#F86290") };
			foreach (var (name, theme, bg, colour) in themes)
			{
				Press(s, name);
				Assert.Equal(theme, PlayerPrefs.GetInt("Theme"));
				Assert.True(s.All(bg).Any(d => d.width == 360 && d.height >= 100), name);
				Assert.True(s.All("bpu_bg").All(d => d.line.EndsWith(colour)), name);
				Assert.True(s.All("store_up").Any(d => d.line.EndsWith(colour)), name);
				if (theme == 3)
				{
					Assert.Contains("particles bg_winter_particle", s.Screen);
				}
				if (theme == 5)
				{
					List<Drawn> clouds = s.All("bg_farm_cloud");
					// The Green Hills theme draws 10 clouds, and each one moves left within a
					// second.
					Assert.Equal(10, clouds.Count);
					s.Wait(1f);
					List<Drawn> later = s.All("bg_farm_cloud");
					Assert.All(clouds.Zip(later), p => Assert.True(p.Second.x < p.First.x));
				}
			}
			// Going back to Stripes removes the backgrounds of the other themes.
			Assert.False(s.Shows("bg_farm") || s.Shows("bg_winter") || s.Shows("Images/bg3"));
			Assert.Equal("\"Selected\"", Button(s, "Stripes").name);
			Assert.True(new[] { "Pinky", "Halloween", "Paws", "X-Mas", "Green Hills" }.All(n => Button(s, n).name == "\"Select\""));
		}
	}

	[Fact]
	public void CoinsAchievementsPostTheirProgressOnce()
	{
		using (Session s = Store())
		{
			Press(s, "Free coins");
			// A first video of 100 coins posts +10 to one counter and +1 to the other, and nothing
			// to the third.
			Assert.Equal(1, s.Count("playgames: achievement ACHIEVEMENT_ID_POCKETMONEY +10"));
			Assert.Equal(1, s.Count("playgames: achievement ACHIEVEMENT_ID_FIRSTSALARY +1"));
			Assert.DoesNotContain("CHECKFROMGRANDMA", s.Output);
			Assert.Equal(10, PlayerPrefs.GetInt("ACHI_PocketMoney"));
			s.ClearOutput();
			Press(s, "Free coins");
			Assert.Contains("playgames: achievement ACHIEVEMENT_ID_POCKETMONEY +10", s.Output);
			GoogleIAB.payNextPurchase();
			Press(s, "50000 coins");
			// Counters are posted as increments up to their maximum: 10 + 10 + 80 brings
			// PocketMoney to 100, and the 50000 pack also posts the remaining FirstSalary steps
			// and 50 to CheckFromGrandma.
			Assert.Contains("playgames: achievement ACHIEVEMENT_ID_POCKETMONEY +80", s.Output);
			Assert.Contains("playgames: achievement ACHIEVEMENT_ID_FIRSTSALARY +98", s.Output);
			Assert.Contains("playgames: achievement ACHIEVEMENT_ID_CHECKFROMGRANDMA +50", s.Output);
			Assert.Equal(100, PlayerPrefs.GetInt("ACHI_PocketMoney"));
			Assert.Equal(50, PlayerPrefs.GetInt("ACHI_CheckFromGrandma"));
			s.ClearOutput();
			Press(s, "Free coins");
			// 100 + 100 + 50000 + 100 = 50300, and with every counter already full, the last video
			// posts nothing.
			Assert.Equal(50300, s.Coins);
			Assert.DoesNotContain("playgames: achievement", s.Output);
		}
	}

	[Fact]
	public void DailyVideoQuotaRunsOutAndRefillsOnANewDay()
	{
		// One video left, with today as the reward day, so the second press finds the quota empty.
		using (Session s = Store("CoinsRevardsAvailable", 1, "DayOfRewards", DateTime.Now.Date.ToString()))
		{
			Press(s, "Free coins");
			Assert.Equal(100, s.Coins);
			Assert.Equal(0, PlayerPrefs.GetInt("CoinsRevardsAvailable"));
			s.ClearOutput();
			Press(s, "Free coins");
			Assert.True(Says(s, "Free offer is not available"));
			Assert.DoesNotContain("ad:", s.Output);
			Assert.Equal(100, s.Coins);
			s.TapOn("bpu_ok");
			Assert.False(Says(s, "Free offer"));
			// Moving the reward day to yesterday makes the next start refill the quota to 10.
			PlayerPrefs.SetString("DayOfRewards", DateTime.Now.Date.AddDays(-1).ToString());
			s.Restart();
			s.ToMenu();
			Assert.Equal(10, PlayerPrefs.GetInt("CoinsRevardsAvailable"));
			s.TapOn("btn_store");
			Press(s, "Free coins");
			Assert.Equal(200, s.Coins);
			Assert.Equal(9, PlayerPrefs.GetInt("CoinsRevardsAvailable"));
		}
	}

	[Fact]
	public void OwnedGoodsAreSelectedNotBoughtAndOnlyOneIsSelected()
	{
		using (Session s = Store("Coins", 5000, "SPHPuppy", 1, "SPHSheepy", 1))
		{
			Tab(s, PetsTab);
			// Kitty is the default pet and shows as selected even though it was never bought.
			Assert.Equal("\"Selected\"", Button(s, "Kitty").name);
			Press(s, "Puppy");
			Assert.Equal(HeroType.Dog, Main.MANAGER_GAME.GetHeroType());
			// Owned goods are only selected, never bought again, so the second press keeps Sheepy
			// selected and coins stay at 5000.
			Press(s, "Sheepy");
			Press(s, "Sheepy");
			Assert.Equal(HeroType.Sheep, Main.MANAGER_GAME.GetHeroType());
			Assert.Equal((int)HeroType.Sheep, PlayerPrefs.GetInt("Hero"));
			Assert.Equal(5000, s.Coins);
			Assert.Equal(new[] { "\"Select\"", "\"Select\"", "\"Selected\"", "\"Buy\"" }, new[] { "Kitty", "Puppy", "Sheepy", "Piggy" }.Select(n => Button(s, n).name));
		}
	}

	[Fact]
	public void StoreIDsMapToGoodsAndUnknownOnesChangeNothing()
	{
		// Stored selections are loaded first, so the unknown IDs below can be checked against
		// them.
		using (Session s = new Session(Session.Seen("Hero", 2, "Theme", 4, "IceCreamSet", 3)))
		{
			ManagerGame g = Main.MANAGER_GAME;
			// IDs of another kind of goods map to NONE.
			Assert.Equal(new[] { HeroType.Cat, HeroType.Dog, HeroType.Sheep, HeroType.Pig, HeroType.Batty, HeroType.Rudolf, HeroType.NONE }, new[] { "SPHKitty", "SPHPuppy", "SPHSheepy", "SPHPiggy", "SPHBatty", "SPHRudolf", "SPBPinky" }.Select(g.GetHeroTypeFromID));
			Assert.Equal(new[] { ColorTheme.Standard, ColorTheme.Pinky, ColorTheme.Halloween, ColorTheme.XMas, ColorTheme.Paws, ColorTheme.GreenHills, ColorTheme.NONE }, new[] { "SPBStripes", "SPBPinky", "SPBHalloween", "SPBXMas", "SPBPaws", "SPBGreenHills", "SPIScoops" }.Select(g.GetColorThemeFromID));
			Assert.Equal(new[] { IceCreamSet.Stick, IceCreamSet.Scoops, IceCreamSet.Italian, IceCreamSet.Froyo, IceCreamSet.NONE }, new[] { "SPIOnAStick", "SPIScoops", "SPIItalian", "SPIFroyo", "SPHKitty" }.Select(g.GetIceCreamSetFromID));
			g.SetHeroTypeFromID("unknown");
			g.SetColorThemeFromID("unknown");
			g.SetIceCreamSetFromID("unknown");
			Assert.Equal(HeroType.Pig, g.GetHeroType());
			Assert.Equal(ColorTheme.Paws, g.GetColorTheme());
			Assert.Equal(IceCreamSet.Froyo, g.GetIceCreamSet());
			// Setting from an unknown ID leaves both the loaded selection and the stored prefs as
			// they were.
			Assert.Equal(new[] { 2, 4, 3 }, new[] { "Hero", "Theme", "IceCreamSet" }.Select(k => PlayerPrefs.GetInt(k)));
		}
	}

	/// <summary>
	/// Issue 7, #5 (and #4: the OK check holds also without that mend, as the box's inner
	/// container draws its children in the order added, not by sortZ).
	/// </summary>
	[Fact]
	public void InfoBoxShowsOKOverItsPanelAndNoStaleCancel()
	{
		// No coins for Scoops and no videos left, so both message boxes can be opened in turn.
		using (Session s = Store("CoinsRevardsAvailable", 0, "DayOfRewards", DateTime.Now.Date.ToString()))
		{
			Tab(s, SetsTab);
			Press(s, "Scoops");
			List<string> lines = s.Screen.Split('\n').ToList();
			// In the listing, the OK sprite comes after the last panel square, which means it is
			// drawn over the panel.
			Assert.True(lines.FindIndex(l => l.StartsWith("sprite bpu_ok ")) > lines.FindLastIndex(l => l.StartsWith("sprite Images/square ")));
			s.TapOn("bpu_cancel");
			Assert.False(Says(s, "Not enought coins"));
			Tab(s, CoinsTab);
			Press(s, "Free coins");
			Assert.True(Says(s, "Free offer is not available"));
			Assert.True(s.Shows("bpu_ok"));
			// The free offer box has only an OK button, so no cancel button should remain from the
			// earlier box.
			Assert.False(s.Shows("bpu_cancel"));
		}
	}
}
