// The player: stands in for Unity's player, which is not rebuilt. It makes the scene's one
// GameObject with the Futile and GoKit drivers and Main, runs frames of 1/60 s and feeds typed
// touches and keys. Its entry point reads commands from standard input; the tests call its methods.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace UnityEngine
{
	public class Player
	{
		public const int ScreenWidth = 720;
		public const int ScreenHeight = 1280;
		public const string PrefsFile = "playerprefs.txt";

		public readonly GameObject scene;
		public bool paused;

		/// <summary>
		/// Touches in Futile's points, one a frame to come.
		/// </summary>
		private readonly Queue<Touch> _touchFrames = new Queue<Touch>();
		private Vector2 _lastTouch;
		private bool _escape;

		public Player()
		{
			Screen.width = ScreenWidth;
			Screen.height = ScreenHeight;
			scene = new GameObject();
			scene.AddComponent<Futile>();
			scene.AddComponent<Go>();
			scene.AddComponent<global::Main>();
		}

		public void Frame()
		{
			Input.touches = new Touch[0];
			if (_touchFrames.Count > 0)
			{
				Touch t = _touchFrames.Dequeue();
				float s = Futile.screen.displayScale;
				Vector2 o = new Vector2(Futile.screen.origin.x * Futile.screen.width, Futile.screen.origin.y * Futile.screen.height);
				Input.touches = new Touch[] { new Touch { position = (t.position + o) * s, deltaPosition = (t.position - _lastTouch) * s, phase = t.phase, tapCount = 1 } };
				_lastTouch = t.position;
			}
			if (_escape)
			{
				Input.keysDown.Add(KeyCode.Escape);
				_escape = false;
			}
			scene.RunFrame();
			Input.keysDown.Clear();
			Input.touches = new Touch[0];
		}

		/// <summary>
		/// Runs frames without pacing; while the app is in the background none run.
		/// </summary>
		public void Wait(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !paused; i--)
			{
				Frame();
			}
		}

		private void QueueTouch(TouchPhase phase, float x, float y)
		{
			_touchFrames.Enqueue(new Touch { position = new Vector2(x, y), phase = phase });
		}

		/// <summary>
		/// A touch that begins on the next frame and ends on the one after.
		/// </summary>
		public void Tap(float x, float y)
		{
			QueueTouch(TouchPhase.Began, x, y);
			QueueTouch(TouchPhase.Ended, x, y);
		}

		/// <summary>
		/// A touch that moves from the first point to the second over ten frames.
		/// </summary>
		public void Drag(float x1, float y1, float x2, float y2)
		{
			QueueTouch(TouchPhase.Began, x1, y1);
			for (int i = 1; i <= 10; i++)
			{
				QueueTouch(TouchPhase.Moved, x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f);
			}
			QueueTouch(TouchPhase.Ended, x2, y2);
		}

		/// <summary>
		/// Android's back key, down on the next frame.
		/// </summary>
		public void KeyEscape()
		{
			_escape = true;
		}

		public void Pause()
		{
			paused = true;
			scene.SendMessageToAll("OnApplicationPause", true);
		}

		public void Resume()
		{
			paused = false;
			scene.SendMessageToAll("OnApplicationPause", false);
		}

		public string Render()
		{
			return Futile.Render();
		}

		public void Quit()
		{
			scene.SendMessageToAll("OnApplicationQuit");
			scene.SendMessageToAll("OnDisable");
		}

		private static float Number(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Carries out one typed command; false for quit.
		/// </summary>
		public bool Command(string line)
		{
			string[] p = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string rest = p.Length > 0 ? line.Trim().Substring(p[0].Length).Trim() : string.Empty;
			try
			{
				switch (p.Length == 0 ? string.Empty : p[0])
				{
				case "": break;
				case "wait": Wait(Number(p[1])); break;
				case "tap": Tap(Number(p[1]), Number(p[2])); break;
				case "drag": Drag(Number(p[1]), Number(p[2]), Number(p[3]), Number(p[4])); break;
				case "key" when rest == "escape": KeyEscape(); break;
				case "pause": Pause(); break;
				case "resume": Resume(); break;
				case "alert": EtceteraAndroid.pressAlertButton(rest); break;
				case "screen": Console.Write("screen:\n" + Render()); break;
				case "quit": return false;
				default: Console.WriteLine("unknown command: " + line); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("bad command: " + line);
			}
			return true;
		}

		/// <summary>
		/// Reads commands, one a line, while frames run paced in real time; wait holds the next
		/// command back that long. PlayerPrefs come from a file in the working folder and go back
		/// to it at the end.
		/// </summary>
		public static void Main(string[] args)
		{
			PlayerPrefs.Load(PrefsFile);
			Player player = new Player();
			BlockingCollection<string> lines = new BlockingCollection<string>();
			Thread reader = new Thread(() =>
			{
				string l;
				while ((l = Console.In.ReadLine()) != null)
				{
					lines.Add(l);
				}
				lines.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();
			Stopwatch clock = Stopwatch.StartNew();
			double nextFrame = 0;
			double holdUntil = 0;
			while (true)
			{
				if (clock.Elapsed.TotalSeconds >= holdUntil)
				{
					if (lines.TryTake(out string line))
					{
						string[] p = line.Trim().Split(' ');
						if (p[0] == "wait" && p.Length > 1 && double.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
						{
							holdUntil = clock.Elapsed.TotalSeconds + seconds;
						}
						else if (!player.Command(line))
						{
							break;
						}
					}
					else if (lines.IsCompleted)
					{
						break;
					}
				}
				if (!player.paused)
				{
					player.Frame();
				}
				nextFrame += Time.deltaTime;
				double ahead = nextFrame - clock.Elapsed.TotalSeconds;
				if (ahead > 0)
				{
					Thread.Sleep(TimeSpan.FromSeconds(ahead));
				}
			}
			player.Quit();
			PlayerPrefs.Save(PrefsFile);
		}
	}
}
