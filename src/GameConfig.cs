/*
 * The game's constants: the font, the dialog band's height as a fraction of the screen, the words
 * for the currency, the app's name and messages, the autosave period in seconds, the quotes that
 * scroll under the per-second text, the bundle id and the save key of the time the app was left.
 */
using UnityEngine;

public class GameConfig {
	public const string kFontName = "GameFont";
	public const float kDialogHeight = 0.3f;

	public const string kType = "cookies";
	public const string kTypeSingular = "cookie";
	public const string kTypeSingularUppercase = "Cookie";
	public const string kCPS = "cookies per second";

	public const string kAppName = "Crumb Factory";
	public const string kQuitMessage = "Leaving so soon? The ovens will miss you.";

	public const float kAutoSaveTime = 30.0f;

	public static readonly string[] kQuotes = new string[] {
		"The ovens are warm and the dough is ready.",
		"Somewhere a glass of milk waits patiently.",
		"Crumbs on the floor mean business is good.",
		"The neighbours keep asking about the smell.",
		"Every batch smells better than the last.",
	};

	public const string kBundleId = "com.example.crumbfactory";
	public const string kLastClosedApp = "LastClosedTime";
}
