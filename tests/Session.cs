using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started in the player as a user starts it, with the PlayerPrefs given (none else)
/// and what the stand-ins print captured.
/// </summary>
public sealed class Session : IDisposable
{
	private static readonly TextWriter _console = Console.Out;
	private readonly StringWriter _out = new StringWriter();
	public Player player;

	/// <summary>
	/// Key and value pairs to find in PlayerPrefs at the start.
	/// </summary>
	public Session(params object[] prefs)
	{
		PlayerPrefs.DeleteAll();
		for (int i = 0; i < prefs.Length; i += 2)
		{
			if (prefs[i + 1] is int n)
			{
				PlayerPrefs.SetInt((string)prefs[i], n);
			}
			else
			{
				PlayerPrefs.SetString((string)prefs[i], prefs[i + 1].ToString());
			}
		}
		Console.SetOut(_out);
		Begin();
	}

	/// <summary>
	/// Prefs for a player who has seen the EU notice and the tutorial.
	/// </summary>
	public static object[] Seen(params object[] more)
	{
		return new object[] { "EUCookie", "false", "FirstRun", 1 }.Concat(more).ToArray();
	}

	private void Begin()
	{
		player = new Player();
		player.Frame();
	}

	private void End()
	{
		if (Main.Shared()._currentPage != null)
		{
			Main.Shared()._currentPage.End();
		}
		player.Quit();
	}

	/// <summary>
	/// Closes the program and starts it again, PlayerPrefs kept.
	/// </summary>
	public void Restart()
	{
		End();
		Begin();
	}

	public void Dispose()
	{
		End();
		Console.SetOut(_console);
	}

	public string Output { get { return _out.ToString(); } }

	public int Count(string line)
	{
		return Output.Split('\n').Count(l => l == line);
	}

	public void ClearOutput()
	{
		_out.GetStringBuilder().Clear();
	}

	public PageType Page { get { return Main.Shared()._currentPageType; } }

	public string Screen { get { return player.Render(); } }

	public void Wait(float seconds)
	{
		player.Wait(seconds);
	}

	public void Tap(float x, float y, float wait = 0.5f)
	{
		player.Tap(x, y);
		player.Wait(wait);
	}

	public void Escape(float wait = 0.5f)
	{
		player.KeyEscape();
		player.Wait(wait);
	}

	/// <summary>
	/// The listing's lines of the sprite or label with this element or text (a label's text in
	/// quotes): kind, name, centre and size.
	/// </summary>
	public List<Drawn> All(string name = null)
	{
		List<Drawn> found = new List<Drawn>();
		foreach (string line in Screen.Split('\n'))
		{
			Match m = Regex.Match(line, "^(\\w+) (\".*\"|\\S+) (-?\\d+),(-?\\d+) (?:(\\d+)x(\\d+))?");
			if (m.Success && (name == null || m.Groups[2].Value == name))
			{
				found.Add(new Drawn { name = m.Groups[2].Value, x = int.Parse(m.Groups[3].Value), y = int.Parse(m.Groups[4].Value), width = m.Groups[5].Success ? int.Parse(m.Groups[5].Value) : 0, height = m.Groups[6].Success ? int.Parse(m.Groups[6].Value) : 0, line = line });
			}
		}
		return found;
	}

	public Drawn Find(string name)
	{
		List<Drawn> found = All(name);
		Assert.True(found.Count > 0, name + " is not on the screen:\n" + Screen);
		return found[found.Count - 1];
	}

	public bool Shows(string name)
	{
		return All(name).Count > 0;
	}

	public void TapOn(string name, float wait = 0.5f)
	{
		Drawn d = Find(name);
		Tap(d.x, d.y, wait);
	}

	/// <summary>
	/// From the splash to the menu, the EU notice dismissed if it shows.
	/// </summary>
	public void ToMenu()
	{
		Wait(3.2f);
		if (PlayerPrefs.GetString("EUCookie") == "true")
		{
			player.Command("alert OK, close");
		}
		Assert.Equal(PageType.Menu, Page);
	}

	public void Play()
	{
		ToMenu();
		TapOn("btn_play");
		Assert.Equal(PageType.Game, Page);
	}

	/// <summary>
	/// The current page's first child of this type that matches.
	/// </summary>
	public T Part<T>(Func<T, bool> match = null) where T : FNode
	{
		Page page = Main.Shared()._currentPage;
		for (int i = 0; i < page.GetChildCount(); i++)
		{
			if (page.GetChildAt(i) is T part && (match == null || match(part)))
			{
				return part;
			}
		}
		throw new InvalidOperationException("no " + typeof(T).Name + " on the page");
	}

	public List<IceCream> Flying()
	{
		return Part<FlyingIceCreams>()._icecreams;
	}

	/// <summary>
	/// A flying treat well on the screen with no other treat within room points (a touch takes a
	/// 50-point square), that is (or is not) the one the cloud shows, and is not the one given.
	/// </summary>
	private IceCream ClearTreat(bool wanted, IceCream besides = null, float room = 30f)
	{
		List<IceCream> flying = Flying();
		// The cloud's treat is drawn at 0.8 of a flying one's size.
		string cloud = All().FirstOrDefault(d => d.name.StartsWith("ic_") && d.width == 48)?.name;
		if (cloud == null)
		{
			return null;
		}
		for (int i = flying.Count - 1; i >= 0; i--)
		{
			IceCream ic = flying[i];
			if (("ic_" + (int)ic._set + "_" + ic._iceCreamNum == cloud) == wanted && ic != besides && ic.x > 40 && ic.x < 320 && !flying.Where((o, j) => j != i).Any(o => Math.Abs(o.x - ic.x) < room && Math.Abs(o.y - ic.y) < room))
			{
				return ic;
			}
		}
		return null;
	}

	/// <summary>
	/// Runs frames until find gives what it looks for. The lanes deal their treats at random, so a
	/// new game is started every 10 s without it.
	/// </summary>
	private T Await<T>(Func<T> find, int frames) where T : class
	{
		for (int frame = 1; frame < frames; frame++)
		{
			T found = find();
			if (found != null)
			{
				return found;
			}
			player.Frame();
			if (frame % 600 == 0)
			{
				Main.Shared().GoToPage(PageType.Game);
			}
		}
		throw new InvalidOperationException("the wanted treat did not come");
	}

	/// <summary>
	/// Taps the treat that the cloud shows once one is clear on the screen, and gives the mood shown
	/// then (mouth_N: N coins before the pet's gift). In about 2% of games it is not there within
	/// 10 s (while the mood is still 1 or more).
	/// </summary>
	public int RightTreat()
	{
		IceCream ic = Await(() => ClearTreat(true), 1800);
		int mood = All().First(d => d.name.Length == 7 && d.name.StartsWith("mouth_")).name[6] - '0';
		Tap(ic.x, ic.y, 0.02f);
		return mood;
	}

	/// <summary>
	/// Taps two treats that the cloud shows, two frames apart, once both are clear on the screen; the
	/// second has 40 points of room, as a lane's treats close in by a few points a frame. That can
	/// take thousands of frames, so up to 60,000 are run.
	/// </summary>
	public void TwoRightTreats()
	{
		IceCream[] two = Await(() =>
		{
			IceCream first = ClearTreat(true);
			IceCream second = first == null ? null : ClearTreat(true, first, 40f);
			return second == null ? null : new IceCream[] { first, second };
		}, 60000);
		Tap(two[0].x, two[0].y, 0.04f);
		Tap(two[1].x, two[1].y, 0.02f);
	}

	/// <summary>
	/// Taps a wrong treat: the game ends and the end page opens.
	/// </summary>
	public void WrongTreat()
	{
		IceCream ic = null;
		for (int frame = 0; frame < 600 && ic == null; frame++)
		{
			player.Frame();
			ic = ClearTreat(false);
		}
		Assert.NotNull(ic);
		Tap(ic.x, ic.y, 0.5f);
		Assert.Equal(PageType.End, Page);
	}

	public int Coins { get { return PlayerPrefs.GetInt("Coins"); } }
	public int Lives { get { return PlayerPrefs.GetInt("LifesAvailable"); } }

	public static string Ago(double minutes)
	{
		return DateTime.Now.AddMinutes(-minutes).ToString();
	}
}

public class Drawn
{
	public string name;
	public int x;
	public int y;
	public int width;
	public int height;
	public string line;
}
