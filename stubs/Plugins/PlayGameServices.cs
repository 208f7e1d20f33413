// Stand-in for the Google Play Games plugin (sign-in, leaderboards, achievements): no server
// here; sign-in always succeeds and scores and achievements are only printed.
using System;

public static class PlayGameServices
{
	private static bool _signedIn;

	/// <summary>
	/// Placement and offset are ignored here, unlike the plugin, which places its toasts with them.
	/// </summary>
	public static void setAchievementToastSettings(GPGToastPlacement placement, int offset)
	{
	}

	public static void setWelcomeBackToastSettings(GPGToastPlacement placement, int offset)
	{
	}

	public static void authenticate()
	{
		Console.WriteLine("playgames: signed in");
		_signedIn = true;
		GPGManager.raiseAuthenticationSucceeded("signed in");
	}

	public static bool isSignedIn()
	{
		return _signedIn;
	}

	public static void submitScore(string leaderboardId, long score)
	{
		Console.WriteLine("playgames: score " + score + " sent to " + leaderboardId);
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		Console.WriteLine("playgames: achievement unlocked " + achievementId);
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		Console.WriteLine("playgames: achievement " + achievementId + " +" + numSteps);
	}

	public static void showAchievements()
	{
		Console.WriteLine("playgames: achievements shown");
	}

	public static void showLeaderboards()
	{
		Console.WriteLine("playgames: leaderboards shown");
	}
}
