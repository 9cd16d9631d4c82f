/*
 * Replacement for the Futile 2D framework's core (Futile, FutileParams, FScreen, FAtlasManager,
 * FSoundManager, FutileException), written from the game's calls: only the members it uses.
 * Atlas and font data are plain text under Resources/ (src/Resources in the source tree).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class Futile : MonoBehaviour {
	public static Futile instance;
	public static FScreen screen;
	public static FStage stage;
	public static FAtlasManager atlasManager;
	public static FTouchManager touchManager;

	// Pixels per point, and the resource level's scale and file suffix.
	public static float displayScale = 1;
	public static float resourceScale = 1;
	public static string resourceSuffix = "";

	// Where the stage's (0, 0) lies on the screen, in points from the bottom left.
	internal static Vector2 origin;
	internal static List<FStage> stages = new List<FStage> ();
	static List<Action> _updateListeners = new List<Action> ();

	public Camera camera;

	void Awake () {
		instance = this;
	}

	public void Init (FutileParams futileParams) {
		// The first level, by length, that the screen's longer side fits in; else the largest.
		float length = Math.Max (Screen.width, Screen.height);
		futileParams.resLevels.Sort ((a, b) => a.maxLength.CompareTo (b.maxLength));
		FResolutionLevel level = futileParams.resLevels [futileParams.resLevels.Count - 1];
		foreach (FResolutionLevel candidate in futileParams.resLevels) {
			if (length <= candidate.maxLength) {
				level = candidate;
				break;
			}
		}
		displayScale = level.displayScale;
		resourceScale = level.resourceScale;
		resourceSuffix = level.resourceSuffix;

		screen = new FScreen (Screen.width / displayScale, Screen.height / displayScale);
		origin = new Vector2 (futileParams.origin.x * screen.width, futileParams.origin.y * screen.height);

		camera = new GameObject ("Futile Camera").AddComponent<Camera> ();
		atlasManager = new FAtlasManager ();
		touchManager = new FTouchManager ();
		_updateListeners.Clear ();
		stages.Clear ();
		stage = new FStage ("Futile.stage");
		AddStage (stage);
	}

	public static void AddStage (FStage stageToAdd) {
		stages.Add (stageToAdd);
	}

	internal static void AddUpdateListener (Action listener) {
		_updateListeners.Add (listener);
	}

	internal static void RemoveUpdateListener (Action listener) {
		_updateListeners.Remove (listener);
	}

	void Update () {
		if (stage == null) {
			return;
		}
		// Touch priority follows draw order, so number the nodes as they are drawn.
		int depth = 0;
		foreach (FStage drawnStage in stages) drawnStage.Renumber (ref depth);

		touchManager.Update ();

		foreach (Action listener in _updateListeners.ToArray ()) {
			if (_updateListeners.Contains (listener)) {
				listener ();
			}
		}
	}
}

public class FutileParams {
	internal List<FResolutionLevel> resLevels = new List<FResolutionLevel> ();

	// Where the stage's (0, 0) lies, in fractions of the screen from the bottom left.
	public Vector2 origin;

	// The player's screen keeps the orientation it starts in, so the allowed ones need no keeping.
	public FutileParams (bool supportsLandscapeLeft, bool supportsLandscapeRight, bool supportsPortrait, bool supportsPortraitUpsideDown) {
	}

	public void AddResolutionLevel (float maxLength, float displayScale, float resourceScale, string resourceSuffix) {
		FResolutionLevel level = new FResolutionLevel ();
		level.maxLength = maxLength;
		level.displayScale = displayScale;
		level.resourceScale = resourceScale;
		level.resourceSuffix = resourceSuffix;
		resLevels.Add (level);
	}
}

public class FResolutionLevel {
	public float maxLength, displayScale, resourceScale;
	public string resourceSuffix;
}

// The screen in points.
public class FScreen {
	public float width, height, halfWidth, halfHeight;

	public FScreen (float width, float height) {
		this.width = width;
		this.height = height;
		halfWidth = width / 2;
		halfHeight = height / 2;
	}
}

public class FAtlasElement {
	public string name;
	public float width, height; // in points
}

public class FFont {
	public string name;
	public float lineHeight, offsetX, offsetY;
	internal Dictionary<char, float> advances = new Dictionary<char, float> ();

	public float GetAdvance (char letter) {
		float advance;
		return advances.TryGetValue (letter, out advance) ? advance : 0;
	}
}

// Atlas data: one element a line, "name width height" in pixels at the level's resource scale.
// Font data: "lineHeight N", then one letter a line, "character-code advance", in pixels.
public class FAtlasManager {
	Dictionary<string, FAtlasElement> _elements = new Dictionary<string, FAtlasElement> ();
	Dictionary<string, FFont> _fonts = new Dictionary<string, FFont> ();

	public void LoadAtlas (string atlasPath) {
		foreach (string[] words in ReadData (atlasPath)) {
			FAtlasElement element = new FAtlasElement ();
			element.name = words [0];
			element.width = Number (words [1]);
			element.height = Number (words [2]);
			_elements [element.name] = element;
		}
	}

	public void LoadFont (string name, string elementName, string configPath, float offsetX, float offsetY) {
		GetElementWithName (elementName);
		FFont font = new FFont ();
		font.name = name;
		font.offsetX = offsetX;
		font.offsetY = offsetY;
		foreach (string[] words in ReadData (configPath)) {
			if (words [0] == "lineHeight") {
				font.lineHeight = Number (words [1]);
			} else {
				font.advances [(char)int.Parse (words [0], CultureInfo.InvariantCulture)] = Number (words [1]);
			}
		}
		_fonts [name] = font;
	}

	public FAtlasElement GetElementWithName (string elementName) {
		FAtlasElement element;
		if (!_elements.TryGetValue (elementName, out element)) {
			throw new FutileException ("Couldn't find element named '" + elementName + "'");
		}
		return element;
	}

	public FFont GetFontWithName (string fontName) {
		FFont font;
		if (!_fonts.TryGetValue (fontName, out font)) {
			throw new FutileException ("Couldn't find font named '" + fontName + "'");
		}
		return font;
	}

	static List<string[]> ReadData (string path) {
		List<string[]> lines = new List<string[]> ();
		string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + Futile.resourceSuffix + ".txt");
		foreach (string line in File.ReadAllLines (file)) {
			string[] words = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 2 || words.Length == 3) {
				lines.Add (words);
			}
		}
		return lines;
	}

	static float Number (string text) {
		return float.Parse (text, CultureInfo.InvariantCulture) / Futile.resourceScale;
	}
}

// A stand-in for the audio device: it reports what plays.
public static class FSoundManager {
	public static void PreloadSound (string resourceName) {
	}

	public static void PlayMusic (string resourceName, float volume) {
		Player.Report ("music: " + resourceName);
	}

	public static void PlaySound (string resourceName, float volume) {
		Player.Report ("sound: " + resourceName);
	}
}

public class FutileException : Exception {
	public FutileException (string message) : base (message) {
	}
}
