// Drives the game through the player in-process, as a player would, and reads the screen and the
// save. The game has static state, so the tests run one at a time.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

static class Play {
	public static StringWriter Output;
	public static string SavePath;
	static int _width, _height;
	static float _dpi;

	// Starts the game on a 640x960 phone with a save holding these "key=value" lines.
	public static void Start (params string[] save) {
		StartOn (640, 960, 326, save);
	}

	public static void StartOn (int width, int height, float dpi, params string[] save) {
		SavePath = Path.GetTempFileName ();
		File.WriteAllLines (SavePath, save);
		_width = width;
		_height = height;
		_dpi = dpi;
		Restart ();
	}

	// Starts the game again with the save as it stands.
	public static void Restart () {
		Output = new StringWriter ();
		Console.SetOut (Output);
		Player.Start (_width, _height, _dpi, SavePath);
	}

	public static void Do (params string[] commands) {
		foreach (string command in commands) Player.Command (command);
	}

	public static void Taps (int count, float x, float y) {
		for (int i = 0; i < count; i++) Player.Tap (x, y);
	}

	public static string Screen {
		get { return Player.ScreenText (); }
	}

	// The lines of one stage on the screen.
	public static string Stage (string name) {
		string screen = Screen;
		int start = screen.IndexOf ("stage " + name + "\n");
		int end = screen.IndexOf ("stage ", start + 6);
		return end < 0 ? screen.Substring (start) : screen.Substring (start, end - start);
	}

	// The cookie count shown at the top of the screen.
	public static string Count {
		get { return Regex.Match (Screen, "label \"([^\"]*)\" at 160,468").Groups [1].Value; }
	}

	// The centre of the first thing on the screen whose line starts with these words.
	public static Vector2 At (string thing) {
		Match match = Regex.Match (Screen, Regex.Escape (thing.TrimEnd ()) + "( [^\n]*)? at (-?\\d+),(-?\\d+) ");
		Xunit.Assert.True (match.Success, thing + " is not on the screen");
		return new Vector2 (float.Parse (match.Groups [2].Value), float.Parse (match.Groups [3].Value));
	}

	public static string Saved (string key) {
		string line = File.ReadAllLines (SavePath).FirstOrDefault (l => l.StartsWith (key + "="));
		return line == null ? null : line.Substring (key.Length + 1);
	}

	public static float SavedNumber (string key) {
		return float.Parse (Saved (key), CultureInfo.InvariantCulture);
	}
}
