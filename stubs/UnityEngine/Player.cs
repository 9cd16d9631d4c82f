/*
 * Stand-in for the Unity player on an Android device: it loads the game's scene (a GameObject with
 * the Futile component and one with Main), sends Unity's messages at a fixed frame step, and takes
 * the device's input as commands, one a line (see README). What the device would do, it prints.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;

namespace UnityEngine {
	public static class Player {
		public const float kFrameStep = 1f / 30f;
		const int kDragFrames = 10;

		static bool _paused;
		public static bool running { get; private set; }

		public static void Main (string[] args) {
			int width = 640, height = 960;
			float dpi = 326;
			string savePath = "playerprefs.txt";
			for (int i = 0; i + 1 < args.Length; i += 2) {
				switch (args [i]) {
				case "--width": width = int.Parse (args [i + 1]); break;
				case "--height": height = int.Parse (args [i + 1]); break;
				case "--dpi": dpi = float.Parse (args [i + 1], CultureInfo.InvariantCulture); break;
				case "--save": savePath = args [i + 1]; break;
				default: throw new ArgumentException ("unknown option " + args [i]);
				}
			}
			Start (width, height, dpi, savePath);
			string line;
			while (running && (line = Console.ReadLine ()) != null) {
				Command (line);
			}
			if (running) {
				Quit ();
			}
		}

		// Loads the scene afresh on a device of this size, with the save file at savePath, and runs
		// the first frame.
		public static void Start (int width, int height, float dpi, string savePath) {
			Broadcast ("OnDestroy");
			GameObject.scene.Clear ();
			Screen.width = width;
			Screen.height = height;
			Screen.dpi = dpi;
			Input.frameTouches = new Touch[0];
			Input.keyUp = null;
			Application.quitRequested = false;
			_paused = false;
			running = true;
			PlayerPrefs.Load (savePath);

			new GameObject ("Futile").AddComponent<Futile> ();
			new GameObject ("Main").AddComponent<global::Main> ();
			Frame ();
		}

		public static void Report (string what) {
			Console.WriteLine (what);
		}

		public static void Command (string line) {
			string[] words = line.Trim ().Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				return;
			}
			try {
				float[] n = Array.ConvertAll (words, w => float.TryParse (w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN);
				switch (words [0] + "/" + (words.Length - 1)) {
				case "wait/1": Wait (n [1]); return;
				case "tap/2": Tap (n [1], n [2]); return;
				case "drag/4": Drag (n [1], n [2], n [3], n [4]); return;
				case "back/0": Back (); return;
				case "pause/0": Pause (); return;
				case "resume/0": Resume (); return;
				case "quit/0": Quit (); return;
				case "screen/0": Console.Write (ScreenText ()); return;
				}
			} catch (FormatException) {
			}
			Report ("unknown command: " + line.Trim ());
		}

		// Runs frames for this many seconds of game time; while paused, that much real time passes.
		public static void Wait (float seconds) {
			if (float.IsNaN (seconds)) {
				throw new FormatException ();
			}
			if (_paused) {
				Thread.Sleep ((int)(seconds * 1000));
				return;
			}
			for (int i = (int)Math.Round (seconds / kFrameStep); i > 0 && running; i--) {
				Frame ();
			}
		}

		public static void Tap (float x, float y) {
			TouchFrame (TouchPhase.Began, x, y, 0, 0);
			TouchFrame (TouchPhase.Ended, x, y, 0, 0);
		}

		public static void Drag (float x1, float y1, float x2, float y2) {
			TouchFrame (TouchPhase.Began, x1, y1, 0, 0);
			float dx = (x2 - x1) / kDragFrames, dy = (y2 - y1) / kDragFrames;
			for (int i = 1; i <= kDragFrames; i++) {
				TouchFrame (TouchPhase.Moved, x1 + dx * i, y1 + dy * i, dx, dy);
			}
			TouchFrame (TouchPhase.Ended, x2, y2, 0, 0);
		}

		public static void Back () {
			Frame ();
			Input.keyUp = KeyCode.Escape;
			Frame ();
		}

		public static void Pause () {
			if (!_paused) {
				_paused = true;
				Broadcast ("OnApplicationPause", true);
			}
		}

		public static void Resume () {
			if (_paused) {
				_paused = false;
				Broadcast ("OnApplicationPause", false);
			}
		}

		public static void Quit () {
			Broadcast ("OnApplicationQuit");
			Report ("app quits");
			running = false;
		}

		// One frame with one finger at (x, y) in screen points.
		static void TouchFrame (TouchPhase phase, float x, float y, float dx, float dy) {
			if (_paused || !running) {
				return;
			}
			float scale = Futile.displayScale;
			Touch touch = new Touch ();
			touch.position = new Vector2 (x * scale, y * scale);
			touch.deltaPosition = new Vector2 (dx * scale, dy * scale);
			touch.deltaTime = kFrameStep;
			// tapCount is always 1 here, so quick repeated taps never count up as they would on a
			// device.
			touch.tapCount = 1;
			touch.phase = phase;
			Input.frameTouches = new[] { touch };
			Input.mousePosition = new Vector3 (touch.position.x, touch.position.y, 0);
			Frame ();
		}

		public static void Frame () {
			if (_paused || !running) {
				return;
			}
			// Every frame gets the fixed step as deltaTime, where a device gives the real time
			// since the last frame.
			Time.deltaTime = kFrameStep;
			List<Component> components = Components ();
			foreach (Component component in components) {
				if (!component.started) {
					component.started = true;
					component.SendMessage ("Start");
				}
			}
			foreach (Component component in components) component.SendMessage ("Update");
			// OnGUI is sent once per frame here, while Unity may call it several times a frame,
			// once per GUI event.
			foreach (Component component in components) component.SendMessage ("OnGUI");
			Input.frameTouches = new Touch[0];
			Input.keyUp = null;
			if (Application.quitRequested) {
				Quit ();
			}
		}

		static List<Component> Components () {
			List<Component> components = new List<Component> ();
			foreach (GameObject gameObject in GameObject.scene.ToArray ()) components.AddRange (gameObject.components);
			return components;
		}

		static void Broadcast (string message, params object[] args) {
			foreach (Component component in Components ()) component.SendMessage (message, args);
		}

		// What a player sees: stage by stage in draw order, each visible label, button and sprite that
		// lies at least partly in the part of the screen its stage's cameras draw.
		public static string ScreenText () {
			StringBuilder text = new StringBuilder ();
			foreach (FStage stage in Futile.stages) {
				text.Append ("stage ").AppendLine (stage.name);
				Rect view = new Rect ();
				bool seen = false;
				foreach (Component component in Components ()) {
					Camera camera = component as Camera;
					if (camera != null && camera.enabled && (camera.cullingMask & (1 << stage.layer)) != 0) {
						Rect r = camera.rect;
						float x0 = seen ? Math.Min (view.x, r.x) : r.x, y0 = seen ? Math.Min (view.y, r.y) : r.y;
						float x1 = seen ? Math.Max (view.xMax, r.xMax) : r.xMax, y1 = seen ? Math.Max (view.yMax, r.yMax) : r.yMax;
						view = new Rect (x0, y0, x1 - x0, y1 - y0);
						seen = true;
					}
				}
				if (seen) {
					view = new Rect (view.x * Futile.screen.width, view.y * Futile.screen.height, view.width * Futile.screen.width, view.height * Futile.screen.height);
					List<ScreenEntry> entries = new List<ScreenEntry> ();
					List (stage, 1, view, entries, new Dictionary<string, ScreenEntry> ());
					foreach (ScreenEntry entry in entries) text.Append ("  ").AppendLine (entry.ToString ());
				}
			}
			return text.ToString ();
		}

		class ScreenEntry {
			public string kind, name;
			public int count;
			public Rect bounds;

			public override string ToString () {
				return string.Format (CultureInfo.InvariantCulture, "{0} {1}{2} at {3},{4} size {5}x{6}", kind, name, count > 1 ? " x" + count : "",
					Math.Round (bounds.x + bounds.width / 2), Math.Round (bounds.y + bounds.height / 2), Math.Round (bounds.width), Math.Round (bounds.height));
			}
		}

		static void List (FNode node, float alpha, Rect view, List<ScreenEntry> entries, Dictionary<string, ScreenEntry> groups) {
			if (!node.isVisible) {
				return;
			}
			alpha *= node.alpha;
			FButton button = node as FButton;
			FSprite sprite = node as FSprite;
			FLabel label = node as FLabel;
			ScreenEntry entry = null;
			if (button != null) {
				entry = Entry ("button", button.sprite.element.name, button.sprite, button.sprite.localRect, alpha * button.sprite.alpha * button.sprite.color.a, view);
			} else if (sprite != null) {
				entry = Entry ("sprite", sprite.element.name, sprite, sprite.localRect, alpha * sprite.color.a, view);
			} else if (label != null && label.text.Length > 0) {
				entry = Entry ("label", "\"" + label.text.Replace ("\n", "\\n") + "\"", label, label.textRect, alpha * label.color.a, view);
			}
			if (entry != null && sprite != null) {
				string key = node.container.GetHashCode () + "/" + entry.name;
				ScreenEntry group;
				if (groups.TryGetValue (key, out group)) {
					float x0 = Math.Min (group.bounds.x, entry.bounds.x), y0 = Math.Min (group.bounds.y, entry.bounds.y);
					group.bounds = new Rect (x0, y0, Math.Max (group.bounds.xMax, entry.bounds.xMax) - x0, Math.Max (group.bounds.yMax, entry.bounds.yMax) - y0);
					group.count++;
					entry = null;
				} else {
					groups [key] = entry;
				}
			}
			if (entry != null) {
				entries.Add (entry);
			}
			FContainer container = node as FContainer;
			if (container != null) {
				foreach (FNode child in container.DrawOrder ()) {
					if (button == null || child != button.sprite) {
						List (child, alpha, view, entries, groups);
					}
				}
			}
		}

		// The node's local rectangle on screen, or null when it can't be seen there.
		static ScreenEntry Entry (string kind, string name, FNode node, Rect local, float alpha, Rect view) {
			if (alpha <= 0) {
				return null;
			}
			float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
			foreach (Vector2 corner in new[] { new Vector2 (local.xMin, local.yMin), new Vector2 (local.xMax, local.yMin), new Vector2 (local.xMin, local.yMax), new Vector2 (local.xMax, local.yMax) }) {
				Vector2 p = node.LocalToGlobal (corner) + Futile.origin;
				x0 = Math.Min (x0, p.x);
				y0 = Math.Min (y0, p.y);
				x1 = Math.Max (x1, p.x);
				y1 = Math.Max (y1, p.y);
			}
			if (x1 <= view.xMin || x0 >= view.xMax || y1 <= view.yMin || y0 >= view.yMax) {
				return null;
			}
			ScreenEntry entry = new ScreenEntry ();
			entry.kind = kind;
			entry.name = name;
			entry.count = 1;
			entry.bounds = new Rect (x0, y0, x1 - x0, y1 - y0);
			return entry;
		}
	}
}
