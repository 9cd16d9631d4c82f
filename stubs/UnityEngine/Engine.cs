/*
 * Stand-in for the Unity engine's scene objects and device services, with only the members the
 * game and the other stand-ins call. Nothing is drawn: cameras keep their settings for the player
 * (Player.cs), which also feeds Input, Time and Screen and sends Unity's messages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	public class GameObject {
		// The loaded scene: every object created since the player started it.
		internal static List<GameObject> scene = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();

		public string name;
		public Transform transform;

		public GameObject (string name = "GameObject") {
			this.name = name;
			transform = AddComponent<Transform> ();
			scene.Add (this);
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			component.SendMessage ("Awake");
			return component;
		}
	}

	public class Component {
		public GameObject gameObject;
		internal bool started;

		public Transform transform { get { return gameObject.transform; } }

		// Calls the named message method, private ones too, if this component's class has it.
		internal void SendMessage (string methodName, params object[] args) {
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && method.GetParameters ().Length == args.Length) {
				try {
					method.Invoke (this, args);
				} catch (TargetInvocationException e) {
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
				}
			}
		}
	}

	public class Transform : Component {
		public Transform parent;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
	}

	public enum CameraClearFlags {
		Skybox,
		Depth
	}

	public class Camera : Behaviour {
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		public float aspect = (float)Screen.width / Screen.height;
		public Matrix4x4 projectionMatrix = Matrix4x4.identity;

		Rect _rect = new Rect (0, 0, 1, 1);

		// The part of the screen the camera draws into, in fractions of the screen.
		public Rect rect {
			get { return _rect; }
			set { _rect = value; }
		}

		public void CopyFrom (Camera other) {
			depth = other.depth;
			clearFlags = other.clearFlags;
			cullingMask = other.cullingMask;
			aspect = other.aspect;
			projectionMatrix = other.projectionMatrix;
			_rect = other._rect;
		}

		public void ResetProjectionMatrix () {
			projectionMatrix = Matrix4x4.identity;
		}
	}

	public static class LayerMask {
		// The project's layers: Unity's built-in Default, then the game's own from 8 on, given in the
		// order they are first asked for.
		static Dictionary<string, int> _layers = new Dictionary<string, int> { { "Default", 0 } };

		public static int NameToLayer (string layerName) {
			if (!_layers.ContainsKey (layerName)) {
				_layers [layerName] = 7 + _layers.Count;
			}
			return _layers [layerName];
		}
	}

	public enum RuntimePlatform {
		Android
	}

	public static class Application {
		internal static bool quitRequested;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void Quit () {
			quitRequested = true;
		}

		public static void OpenURL (string url) {
			Player.Report ("open url: " + url);
		}
	}

	public static class Screen {
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static float dpi { get; internal set; }
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get { return deltaTime; } }
	}

	public enum KeyCode {
		Escape
	}

	public enum TouchPhase {
		Began,
		Moved,
		Ended,
		Canceled
	}

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input {
		internal static Touch[] frameTouches = new Touch[0];
		internal static KeyCode? keyUp;

		// Touches and the mouse in pixels, origin at the bottom left.
		public static Touch[] touches { get { return frameTouches; } }
		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKeyUp (KeyCode key) {
			return keyUp == key;
		}
	}

	// Values by key, kept in memory until Save writes them to the save file: plain text, one
	// "key=value" a line.
	public static class PlayerPrefs {
		static Dictionary<string, string> _values = new Dictionary<string, string> ();
		static string _path;

		internal static void Load (string path) {
			_path = path;
			_values.Clear ();
			if (File.Exists (path)) {
				foreach (string line in File.ReadAllLines (path)) {
					int equals = line.IndexOf ('=');
					if (equals > 0) _values [line.Substring (0, equals)] = line.Substring (equals + 1);
				}
			}
		}

		public static bool HasKey (string key) { return _values.ContainsKey (key); }

		public static void DeleteKey (string key) { _values.Remove (key); }

		public static string GetString (string key) { return HasKey (key) ? _values [key] : ""; }

		public static int GetInt (string key) {
			int value;
			return int.TryParse (GetString (key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static float GetFloat (string key) {
			float value;
			return float.TryParse (GetString (key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static void SetString (string key, string value) { _values [key] = value; }

		public static void SetInt (string key, int value) { _values [key] = value.ToString (CultureInfo.InvariantCulture); }

		public static void SetFloat (string key, float value) { _values [key] = value.ToString ("R", CultureInfo.InvariantCulture); }

		public static void Save () {
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, string> pair in _values) lines.Add (pair.Key + "=" + pair.Value);
			File.WriteAllLines (_path, lines);
		}
	}
}
