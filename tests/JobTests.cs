using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game, started from the player as a user does.
/// </summary>
public class JobTests
{
	[Fact]
	public void SplashFadesInThenOpensTheMenuOrOnATap()
	{
		using (Session s = new Session(Session.Seen()))
		{
			s.Wait(1.5f);
			Assert.Equal(PageType.Intro, s.Page);
			Assert.True(s.Shows("zenririo"));
			s.Wait(1.6f);
			Assert.Equal(PageType.Menu, s.Page);
		}
		using (Session s = new Session(Session.Seen()))
		{
			s.Tap(100, 100, 0.05f);
			Assert.Equal(PageType.Menu, s.Page);
		}
	}

	[Fact]
	public void GameTapOnTheWantedTreatScoresAndRefillsTime()
	{
		using (Session s = new Session(Session.Seen()))
		{
			s.Play();
			s.Wait(2f);
			Assert.InRange(s.All("bar_line")[1].width, 140, 165);
			s.ClearOutput();
			int mood = s.RightTreat();
			Assert.Contains("sound: kitty", s.Output);
			Assert.InRange(s.All("bar_line")[1].width, 169, 170);
			Assert.Equal(mood, s.Coins);
			Assert.True(Main.MANAGER_POINTS.GetThisGamePoints() > 0);
			Assert.False(s.Shows("cloud_body"));
			s.Wait(0.6f);
			Assert.True(s.Shows("mouth_5_munch"));
			s.Wait(0.5f);
			Assert.True(s.Shows("cloud_body"));
			Assert.Equal(PageType.Game, s.Page);
		}
		using (Session s = new Session(Session.Seen()))
		{
			// Two wanted treats tapped two frames apart: both flying copies go, and the cloud shows
			// one treat.
			s.Play();
			s.TwoRightTreats();
			s.Wait(1.5f);
			Assert.Throws<InvalidOperationException>(() => s.Part<IceCream>());
			Assert.Single(s.All(), d => d.name.StartsWith("ic_") && d.width == 48);
		}
	}
}
