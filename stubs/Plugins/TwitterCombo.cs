// Stand-in for the Twitter plugin: no network here; the login dialog always signs the user in
// and posts are only printed.
using System;

public static class TwitterCombo
{
	private static bool _loggedIn;

	public static void init(string consumerKey, string consumerSecret)
	{
	}

	public static bool isLoggedIn()
	{
		return _loggedIn;
	}

	public static void showLoginDialog()
	{
		Console.WriteLine("twitter: login dialog; signed in");
		_loggedIn = true;
	}

	public static void postStatusUpdate(string status)
	{
		Console.WriteLine("twitter: posted: " + status);
	}
}
