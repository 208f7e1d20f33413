using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Game over, the pets' gifts and the end page (jobs 7, 8 and 10), then the rules they rest on:
/// the score achievements, the games counter and the end page's ads.
/// </summary>
public class GameTests
{
	[Fact]
	public void GameOverOnAWrongTreatOrOnceWhenTheTimeRunsOut()
	{
		using (Session s = new Session(Session.Seen()))
		{
			s.Play();
			s.WrongTreat();
			Assert.True(s.Shows("\"Game Over\""));
		}
		using (Session s = new Session(Session.Seen()))
		{
			s.Play();
			s.ClearOutput();
			s.Wait(12f);
			Assert.Equal(PageType.Game, s.Page);
			Assert.Equal(0, s.Count("sound: tap1"));
			// The slowest drain (0.0008 a frame) empties the bar in 1250 frames, under 21 s.
			s.Wait(10f);
			Assert.Equal(PageType.End, s.Page);
			Assert.True(s.Shows("\"Game Over\""));
			Assert.Equal(1, s.Count("sound: tap1"));
		}
	}

	[Fact]
	public void PetsGiftsSlowSpinDoubleStretchAndReward()
	{
		// Puppy: a flying treat's speed grows by half its acceleration a frame.
		using (Session s = Game(1))
		{
			IceCream ic = null;
			for (int i = 0; i < 600 && ic == null; i++)
			{
				s.player.Frame();
				ic = s.Flying().FirstOrDefault(t => Field(t, "_accel") > 0.01f && t.x > 0 && t.x < 360);
			}
			Assert.NotNull(ic);
			float speed = Field(ic, "_speed");
			s.player.Frame();
			Assert.Equal(Field(ic, "_accel") / 2, Field(ic, "_speed") - speed, 1e-5);
		}
		// Sheepy: no treat spins.
		using (Session s = Game(3))
		{
			s.Wait(2f);
			Assert.NotEmpty(s.Flying());
			Assert.All(s.Flying(), t => Assert.Equal(0f, t._icecream.rotation));
		}
		// Piggy: twice the coins of the mood (mouth_N, N coins) shown when the right treat is tapped.
		using (Session s = Game(2))
		{
			int mood = s.RightTreat();
			Assert.InRange(mood, 1, 4);
			Assert.Equal(2 * mood, s.Coins);
		}
		// Batty: the bar drains 0.67 of 0.0008..0.0012 a frame, so at most 0.000804: over 1100
		// frames at most 151 of the bar's 170 points (the plain drain mostly takes more, or all).
		using (Session s = Game(4))
		{
			int width = s.Find("bar_line").width;
			for (int i = 0; i < 1100; i++)
			{
				s.player.Frame();
			}
			Assert.InRange(width - s.Find("bar_line").width, 99, 151);
		}
		// Rudolf: a wrong treat turns 10% of the game's points, rounded up, into coins.
		using (Session s = Game(5))
		{
			s.RightTreat();
			int coins = s.Coins;
			int points = Main.MANAGER_POINTS.GetThisGamePoints();
			Assert.True(points > 0);
			s.WrongTreat();
			Assert.Equal(coins + (points + 9) / 10, s.Coins);
		}
	}

	[Fact]
	public void EndPageKeepsANewBestAndItsButtonsShareRestartAndGoToTheMenu()
	{
		using (Session s = new Session(Session.Seen()))
		{
			s.Play();
			s.RightTreat();
			int points = Main.MANAGER_POINTS.GetThisGamePoints();
			s.ClearOutput();
			s.WrongTreat();
			Assert.True(s.Shows("\"Game Over\"") && s.Shows("\"" + points + "\""));
			Assert.True(s.Shows("\"New Best\""));
			Assert.Equal(points, PlayerPrefs.GetInt("Points"));
			Assert.Equal(1, s.Count("sound: newbest"));
			Assert.Equal(1, s.Count("playgames: score " + points + " sent to LEADERBOARD_ID"));
			Assert.Equal(points / 5, PlayerPrefs.GetInt("ACHI_GoodStart"));

			// Twitter's sign-in lasts as long as the process: signed out, the first tap signs in.
			bool signedIn = TwitterCombo.isLoggedIn();
			s.ClearOutput();
			s.TapOn("bpu_twitter");
			Assert.Equal(!signedIn, s.Output.Contains("twitter: login dialog; signed in"));
			Assert.Equal(signedIn, s.Output.Contains("twitter: posted: "));
			if (!signedIn)
			{
				s.TapOn("bpu_twitter");
			}
			string post = s.Output.Split('\n').Single(l => l.StartsWith("twitter: posted: "));
			Assert.Contains(" " + points + " pts playing #IceCreamTap! ", post);
			Assert.Equal(PageType.End, s.Page);

			s.TapOn("bpu_restart");
			Assert.Equal(PageType.Game, s.Page);
			Assert.Equal(3, s.Lives);
			s.WrongTreat();
			Assert.False(s.Shows("\"New Best\""));
			s.TapOn("bpu_menu");
			Assert.Equal(PageType.Menu, s.Page);

			s.TapOn("btn_play");
			s.WrongTreat();
			s.Escape();
			Assert.Equal(PageType.Menu, s.Page);
		}
	}

	[Fact]
	public void ANewBestPostsTheScoreAchievementsProgressAndALowerScoreNothing()
	{
		using (Session s = new Session(Session.Seen("Points", 200, "ACHI_GoodStart", 40)))
		{
			s.Play();
			// Each game's points, then the achievements' progress kept and the steps posted.
			var games = new[]
			{
				new { points = 2600, kept = new[] { 100, 52, 10 }, posted = new[] { "GOODSTART +60", "PROPLAYER +52", "HIGHSCORECHASER +10" } },
				new { points = 1000, kept = new[] { 100, 52, 10 }, posted = new string[0] },
				new { points = 30000, kept = new[] { 100, 100, 100 }, posted = new[] { "PROPLAYER +48", "HIGHSCORECHASER +90" } },
			};
			foreach (var game in games)
			{
				for (int i = 0; i < game.points / 25; i++)
				{
					Main.MANAGER_POINTS.AddThisGamePoints(1f);
				}
				int best = Math.Max(PlayerPrefs.GetInt("Points"), game.points);
				s.ClearOutput();
				s.WrongTreat();
				Assert.Equal(best, PlayerPrefs.GetInt("Points"));
				Assert.Equal(game.kept, new[] { "GoodStart", "ProPlayer", "HighscoreChaser" }.Select(a => PlayerPrefs.GetInt("ACHI_" + a)));
				string[] lines = s.Output.Split('\n').Where(l => l.StartsWith("playgames: ")).ToArray();
				string[] expected = game.posted.Select(p => "playgames: achievement ACHIEVEMENT_ID_" + p).ToArray();
				Assert.Equal(expected.Length == 0 ? expected : expected.Prepend("playgames: score " + best + " sent to LEADERBOARD_ID").ToArray(), lines);
				s.TapOn("bpu_restart");
			}
		}
	}

	[Fact]
	public void GamesCounterStopsOncePastThree()
	{
		using (Session s = new Session(Session.Seen("GamesPlayed", 2)))
		{
			s.Play();
			Assert.Equal(3, PlayerPrefs.GetInt("GamesPlayed"));
			Assert.False(Main.MANAGER_GAME.GetGamesEnought());
			Main.Shared().GoToPage(PageType.Game);
			Assert.Equal(4, PlayerPrefs.GetInt("GamesPlayed"));
			Assert.True(Main.MANAGER_GAME.GetGamesEnought());
			Main.Shared().GoToPage(PageType.Game);
			Assert.Equal(4, PlayerPrefs.GetInt("GamesPlayed"));
			s.Restart();
			Assert.True(Main.MANAGER_GAME.GetGamesEnought());
			s.Play();
			Assert.Equal(4, PlayerPrefs.GetInt("GamesPlayed"));
		}
	}

	[Fact]
	public void EndPageAdsFromTheFourthGameRotateNetworksUnlessBought()
	{
		using (Session s = new Session(Session.Seen("GamesPlayed", 3)))
		{
			s.Play();
			foreach (string ad in new[] { "ad: AdMob interstitial shown", "ad: Chartboost interstitial shown (PageEnd)", null, "ad: AdMob interstitial shown" })
			{
				s.ClearOutput();
				s.WrongTreat();
				Assert.Equal(ad == null ? new string[0] : new[] { ad }, Ads(s));
				s.TapOn("bpu_restart");
			}
		}
		using (Session s = new Session(Session.Seen("GamesPlayed", 3, "Benefi", 1)))
		{
			s.Play();
			s.ClearOutput();
			s.WrongTreat();
			Assert.Empty(Ads(s));
		}
	}

	/// <summary>
	/// A game with the pet that the "Hero" pref names: 0 Cat, 1 Dog, 2 Pig, 3 Sheep, 4 Batty, 5
	/// Rudolf.
	/// </summary>
	private static Session Game(int hero)
	{
		Session s = new Session(Session.Seen("Hero", hero));
		try
		{
			s.Play();
		}
		catch
		{
			s.Dispose();
			throw;
		}
		return s;
	}

	private static float Field(object o, string name)
	{
		return (float)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	private static string[] Ads(Session s)
	{
		return s.Output.Split('\n').Where(l => l.StartsWith("ad: ")).ToArray();
	}
}
