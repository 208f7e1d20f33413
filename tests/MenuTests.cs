/*
 * Drive the menu, the life box, pause, the tutorial and the life timer through a Session, which
 * starts the player with given prefs. The Session then taps, waits and reads the rendered screen
 * and printed output. Prefs are handed over as name-value pairs, mostly through Session.Seen, and
 * Session.Ago gives life times relative to now. Several tests call Restart to check what outlasts
 * a relaunch. The stub plugins' printed lines (billing, ads, urls, notifications) stand for what
 * the player would see.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu, play, pause, tutorial, lives and life box jobs, started from the player, and the
/// rules and faults of issue 7 that they rest on.
/// </summary>
public class MenuTests
{
	private const string EUAlert = "alert: Information for users residing in the European Union [OK, close] [See details...]";
	private const string Tutorial = "\"Ice creams are flying by.\\n\\nTap the ice cream your pet wants to eat\\nbefore time runs out!\"";

	/// <summary>
	/// Prefs for a player with no life left and the next one 90 s away.
	/// </summary>
	private static object[] NoLife(params object[] more)
	{
		// Extra pairs go after the two life prefs, so NoLife("LifesRevardsAvailable", 0) hands
		// Session.Seen three pairs. Session.Ago(-1.5) is read as 90 s ahead, by the summary above.
		return Session.Seen(new object[] { "LifesAvailable", 0, "LifeNextTime", Session.Ago(-1.5) }.Concat(more).ToArray());
	}

	[Fact]
	public void MenuShowsHeartsBestScoreWiggleEUNoticeAndReview()
	{
		// The only Session here built with no prefs at all; after 3.2 s the EU notice and the
		// review request are each expected once.
		using (Session s = new Session())
		{
			s.Wait(3.2f);
			Assert.Equal(PageType.Menu, s.Page);
			Assert.Equal(1, s.Count(EUAlert));
			Assert.Equal(1, s.Count("review: Rate Ice Cream Tap"));
			// A heart counts as full when its drawn line ends in the colour #B40000; all five with
			// full lives.
			Assert.Equal(5, s.All("heart").Count(d => d.line.EndsWith("#B40000")));
			Assert.True(s.Shows("\"ALL LIVES AVAILABLE\""));
			Assert.False(s.Shows("\"Best\""));
			float turn = 0f;
			// 660 frames of 1/60 s are 11 s, and the largest absolute logo rotation seen over them
			// must lie between 4.9 and 15.1.
			for (int frame = 0; frame < 660; frame++)
			{
				s.player.Frame();
				turn = Math.Max(turn, Math.Abs(s.Part<FSprite>(sp => sp.element.name == "logo").rotation));
			}
			Assert.InRange(turn, 4.9f, 15.1f);
			// Player.Command hands the text after "alert" to EtceteraAndroid.pressAlertButton and
			// gives true, because only "quit" gives false.
			Assert.True(s.player.Command("alert See details..."));
			Assert.Equal(1, s.Count("url: http://www.zenririo.example/privacy-policy/"));
			s.ClearOutput();
			s.Restart();
			s.Wait(3.2f);
			Assert.Equal(1, s.Count(EUAlert));
			s.player.Command("alert OK, close");
			PlayerPrefs.SetInt("Points", 12);
			PlayerPrefs.SetInt("LifesAvailable", 3);
			PlayerPrefs.SetString("LifeNextTime", Session.Ago(-1));
			s.Restart();
			s.Wait(3.2f);
			Assert.Equal(PageType.Menu, s.Page);
			// Output was last cleared before the first restart, so a count still at 1 means the
			// notice did not come back once "OK, close" was pressed.
			Assert.Equal(1, s.Count(EUAlert));
			Assert.Equal(3, s.All("heart").Count(d => d.line.EndsWith("#B40000")));
			// Three lives with the next one a minute away, so the countdown must read 00:xx or
			// 01:xx.
			Assert.Matches("^\"0[01]:\\d\\d UNTIL NEXT LIFE\"$", s.All().Single(d => d.name.Contains("UNTIL")).name);
			Assert.True(s.Shows("\"12\""));
			Assert.True(s.Shows("\"Best\""));
		}
	}

	[Fact]
	public void PlayUsesOneLifeOrOpensTheLifeBox()
	{
		using (Session s = new Session(Session.Seen()))
		{
			s.Play();
			Assert.Equal(4, s.Lives);
			// Playing takes the fifth life, and the countdown to the next one starts at about two
			// minutes.
			Assert.Matches("^(01:5\\d|02:00)$", Main.MANAGER_LIFES.GetTimeToNextLifeFormated());
		}
		using (Session s = new Session(NoLife()))
		{
			s.ToMenu();
			s.TapOn("btn_play");
			Assert.Equal(PageType.Menu, s.Page);
			Assert.True(s.Shows("\"Free life\""));
			Assert.Equal(0, s.Lives);
		}
	}

	[Fact]
	public void MoreStoreAndBestScoreOpenTheirPages()
	{
		using (Session s = new Session(Session.Seen("Points", 12)))
		{
			s.ToMenu();
			s.TapOn("btn_more");
			Assert.Equal(1, s.Count("url: https://play.google.com/store/apps/developer?id=Zenririo"));
			s.TapOn("\"Best\"");
			Assert.Equal(1, s.Count("playgames: leaderboards shown"));
			s.TapOn("btn_store");
			Assert.Equal(PageType.Store, s.Page);
		}
	}

	[Fact]
	public void TutorialOpensOnTheFirstGameOnlyAndTwoTapsCloseIt()
	{
		// Raw prefs, not Session.Seen: the tutorial is expected on this first game only. Each tap
		// at (180, 320) moves it one page on.
		using (Session s = new Session("EUCookie", "false"))
		{
			s.Play();
			Assert.True(s.Shows(Tutorial));
			s.Tap(180, 320);
			Assert.True(s.Shows("\"Avoid to tap on several ice creams!\""));
			s.Tap(180, 320);
			Assert.False(s.Shows("\"Avoid to tap on several ice creams!\""));
			Assert.False(Main._PAUSE);
			s.Escape();
			s.TapOn("bpu_menu");
			s.TapOn("btn_play");
			Assert.Equal(PageType.Game, s.Page);
			Assert.False(s.Shows(Tutorial));
			s.Restart();
			s.Play();
			// After Restart the tutorial must stay closed, so its having been seen has to outlast
			// the restart.
			Assert.False(s.Shows(Tutorial));
		}
	}

	[Fact]
	public void PauseBoxResumesGoesToMenuOrRestartsWithALife()
	{
		using (Session s = new Session(Session.Seen()))
		{
			s.Play();
			Drawn circle = s.All("bar_circle")[0];
			s.Tap(circle.x, circle.y);
			Assert.True(s.Shows("\"Pause\""));
			Assert.True(Main._PAUSE);
			s.TapOn("bpu_back");
			Assert.False(s.Shows("\"Pause\""));
			Assert.False(Main._PAUSE);
			s.Escape();
			Page game = Main.Shared()._currentPage;
			// Restarting from the pause box costs a life (4 to 3) and must build a new game page,
			// not reuse the old one.
			s.TapOn("bpu_restart");
			Assert.Equal(3, s.Lives);
			Assert.Equal(PageType.Game, s.Page);
			Assert.NotSame(game, Main.Shared()._currentPage);
			Assert.False(s.Shows("\"Pause\""));
			s.Escape();
			s.TapOn("bpu_menu");
			Assert.Equal(PageType.Menu, s.Page);
		}
		using (Session s = new Session(Session.Seen("LifesAvailable", 1, "LifeNextTime", Session.Ago(-1.5))))
		{
			s.Play();
			s.Escape();
			Page game = Main.Shared()._currentPage;
			// With the only life already spent by Play, the tap at (180, 185) must leave the same
			// page and the pause box up, with lives still at 0.
			s.Tap(180, 185);
			Assert.Same(game, Main.Shared()._currentPage);
			Assert.True(s.Shows("\"Pause\""));
			Assert.Equal(0, s.Lives);
		}
	}

	[Fact]
	public void LivesComeBackWhileClosedAreKeptAndNotifyInTheBackground()
	{
		using (Session s = new Session(Session.Seen("LifesAvailable", 2, "LifeNextTime", Session.Ago(0.5))))
		{
			Assert.Equal(3, s.Lives);
			s.Play();
			Assert.Equal(2, s.Lives);
			s.Restart();
			Assert.Equal(2, s.Lives);
			s.ClearOutput();
			s.player.Pause();
			Match m = Regex.Match(s.Output, "^notification: in (\\d+) s: All lives available! - Ice Cream Tap$", RegexOptions.Multiline);
			Assert.True(m.Success, s.Output);
			// The next life is 90 s off (0.5 min gone of two), then two more at 120 s each: 90 +
			// 120 + 120 = 330 s to five lives, less the time the test's frames took.
			Assert.InRange(int.Parse(m.Groups[1].Value), 300, 331);
			s.player.Resume();
			Assert.Equal(1, s.Count("notifications: cleared"));
		}
	}

	[Fact]
	public void LifeBoxBuysFiveLivesOnlyWhenPaidAndCancelOrEscapeCloseIt()
	{
		using (Session s = new Session(NoLife()))
		{
			s.ToMenu();
			s.TapOn("btn_play");
			s.TapOn("bpu_cancel", 1f);
			Assert.False(s.Shows("\"Free life\""));
			s.TapOn("btn_play");
			s.Escape(1f);
			Assert.False(s.Shows("\"Free life\""));
			s.TapOn("btn_play");
			s.TapOn("heart", 1f);
			// Without payNextPurchase the stub billing answers "not paid", so the box closes with
			// lives still 0.
			Assert.Equal(1, s.Count("billing: not paid"));
			Assert.Equal(0, s.Lives);
			Assert.False(s.Shows("\"Free life\""));
			s.TapOn("btn_play");
			// Arms only the next purchase, so this heart tap is answered paid and gives five
			// lives.
			GoogleIAB.payNextPurchase();
			s.TapOn("heart", 1f);
			Assert.Equal(5, s.Lives);
		}
		using (Session s = new Session(NoLife("LifesRevardsAvailable", 0)))
		{
			s.ToMenu();
			s.TapOn("btn_play");
			Assert.True(s.Shows("bpu_cancel"));
			// With LifesRevardsAvailable at 0 the life box keeps its cancel button but shows no
			// video button.
			Assert.False(s.Shows("btn_watchvideo"));
		}
	}

	[Fact]
	public void LivesCatchUpOneEveryTwoMinutesUpToFiveAndCountDown()
	{
		using (Session s = new Session(Session.Seen("LifesAvailable", 1, "LifeNextTime", Session.Ago(3))))
		{
			// Counting from LifeNextTime 3 minutes ago at one life every two minutes: 2 at -3 min,
			// 3 at -1 min, the next at +1 min.
			Assert.Equal(3, s.Lives);
			Assert.Matches("^(00:5\\d|01:00)$", Main.MANAGER_LIFES.GetTimeToNextLifeFormated());
		}
		using (Session s = new Session(Session.Seen("LifesAvailable", 0, "LifeNextTime", Session.Ago(60))))
		{
			// An hour of catch-up is capped at five lives.
			Assert.Equal(5, s.Lives);
		}
		using (Session s = new Session(Session.Seen("LifesAvailable", 4, "LifeNextTime", Session.Ago(-30))))
		{
			Assert.Equal(4, s.Lives);
			// A next-life time 30 minutes ahead is expected to show as at most two minutes.
			Assert.Matches("^(01:5\\d|02:00)$", Main.MANAGER_LIFES.GetTimeToNextLifeFormated());
		}
		using (Session s = new Session(Session.Seen("LifesAvailable", 3, "LifeNextTime", Session.Ago(-1.5 / 60))))
		{
			// Lives follow the wall clock, so the test sleeps in real time past the 1.5 s mark,
			// then one short Wait lets the game see it.
			Thread.Sleep(1600);
			s.Wait(0.1f);
			Assert.Equal(4, s.Lives);
			Assert.Matches("^(01:5\\d|02:00)$", Main.MANAGER_LIFES.GetTimeToNextLifeFormated());
		}
	}

	[Fact]
	public void LogoWiggleRestartsOnceACycle()
	{
		using (Session s = new Session(Session.Seen()))
		{
			s.ToMenu();
			int most = 0;
			// Samples once a second for up to 180 s and stops early once more than two chains are
			// seen; at most one wiggle chain may ever be live.
			for (int second = 0; second < 180 && most <= 2; second++)
			{
				s.Wait(1f);
				most = Math.Max(most, Go._tweens.Count(t => t is TweenChain));
			}
			Assert.Equal(1, most);
			Assert.Equal(1, Go._tweens.Count(t => t is TweenChain));
		}
	}

	[Fact]
	public void BestScoreBounceEndsAtItsOwnSize()
	{
		using (Session s = new Session(Session.Seen("Points", 12)))
		{
			s.ToMenu();
			Drawn best = s.Find("\"Best\"");
			// Held 0.08 s, the label is mid-bounce and wider; 0.5 s later it must be back to its
			// own width and height exactly.
			s.Tap(best.x, best.y, 0.08f);
			Assert.True(s.Find("\"Best\"").width > best.width);
			s.Wait(0.5f);
			Drawn after = s.Find("\"Best\"");
			Assert.Equal(best.width, after.width);
			Assert.Equal(best.height, after.height);
		}
	}

	[Fact]
	public void LifeVideoWithNoLivesGivesExactlyOneLife()
	{
		using (Session s = new Session(NoLife()))
		{
			s.ToMenu();
			s.TapOn("btn_play");
			s.TapOn("btn_watchvideo", 1f);
			Assert.Contains("ad: AdColony rewarded video played", s.Output);
			Assert.Equal(1, s.Lives);
			// The reward video takes one from the count of rewards left, leaving 4 here.
			Assert.Equal(4, PlayerPrefs.GetInt("LifesRevardsAvailable"));
			Assert.False(s.Shows("\"Free life\""));
			Main.MANAGER_LIFES.Give5Lives();
			Main.MANAGER_WATCHAD.WatchVideoForReward(WatchAdForRewardType.Life);
			// Five lives plus a video reward must stay at five.
			Assert.Equal(5, s.Lives);
		}
	}
}
