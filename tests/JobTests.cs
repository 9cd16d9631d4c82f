// One test a job of shared/DESIGN.md, each played through the player on the default phone: the
// screen is 320x480 points, the cookie at 160,240, the closed store's toggle at 288,66 (raised by
// the ad band), the open store's building rows at 160,140 and 160,80 and its upgrades at y 200.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class JobTests {
	[Fact]
	public void StartSavesFirstRunDefaultsAndShowsTheGamePage () {
		// A first start with nothing saved: the count is 0, the badge on the closed toggle reads
		// 2, only rows up to the second are marked visible, and these defaults are saved at once.
		Play.Start ();
		string screen = Play.Screen;

		Assert.Equal ("0", Play.Count);
		Assert.Contains ("label \"cookies\"", screen);
		Assert.Contains ("label \"per second: 0.0\"", screen);
		Assert.Contains ("sprite BackgroundTile x", screen);
		Assert.Contains ("button MoreButton", screen);
		Assert.Contains ("button StoreToggleButton at 288,66", screen);
		Assert.Contains ("label \"2\" at 269,76", screen);
		Assert.DoesNotContain ("ShopItemBackgrounEdge", screen);
		Assert.Contains ("music: Background", Play.Output.ToString ());
		Assert.Equal ("2", Play.Saved ("StoreBadgeCount"));
		Assert.Equal ("1", Play.Saved ("StoreItem2Visible"));
		Assert.Equal ("0", Play.Saved ("StoreItem3Visible"));
	}

	[Fact]
	public void TappingTheCookieAddsTheClickValueAndFloatsAPlusLabelAway () {
		Play.Start ();
		Play.Do ("tap 160 240");

		// The tap adds one cookie, and the drag that starts on the cookie and leaves it adds none,
		// so the count is still 1.
		Play.Do ("drag 160 240 10 470");
		Assert.Equal ("1", Play.Count);
		Assert.Contains ("sound: Click", Play.Output.ToString ());
		// The label must rise over the next second and be gone some 2.1 seconds after the tap.
		float startY = Play.At ("label \"+1\"").y;
		Play.Do ("wait 1");
		Assert.True (Play.At ("label \"+1\"").y > startY);
		Play.Do ("wait 1.1");
		Assert.DoesNotContain ("\"+1\"", Play.Screen);
	}

	[Fact]
	public void ProductionAddsPerSecondTimesMultiplierAndTheTextCountsTaps () {
		// 5 per second times 2 is 10 per second. The shown rate adds the three taps of the last
		// second, 10 + 3 = 13.0, and drops back to 10.0 after a second without taps.
		Play.Start ("CPS=5", "CPSMultiplier=2");
		Play.Taps (3, 160, 240);
		Play.Do ("wait 1");

		Assert.Contains ("label \"per second: 13.0\"", Play.Screen);
		// Each tap takes two frames, so six frames (0.2 s at 10 per second) add about 2 to the 10
		// produced and the 3 tapped: 15, with one either side.
		Assert.InRange (int.Parse (Play.Count), 14, 16);
		Play.Do ("wait 1");
		Assert.Contains ("label \"per second: 10.0\"", Play.Screen);
	}

	[Fact]
	public void TappingAnAffordableBuildingBuysOneAndAnUnaffordableOneDoesNothing () {
		Play.Start ("Cookies=20");
		// The second row costs more than 20, so tapping it leaves the count and the owned number
		// unchanged.
		Play.Do ("tap 288 66", "wait 0.5", "tap 160 80");
		Assert.Equal ("20", Play.Count);
		Assert.Equal ("0", Play.Saved ("StoreItem2"));

		// The first row costs 15, so 20 − 15 leaves 5. The rate becomes 0.1 and the owned count 1
		// shows at the row's right end.
		Play.Do ("tap 160 140", "wait 1");
		Assert.Equal ("5", Play.Count);
		Assert.Equal ("1", Play.Saved ("StoreItem1"));
		Assert.Equal ("0.1", Play.Saved ("CPS"));
		Assert.Contains ("label \"per second: 0.1\"", Play.Screen);
		Assert.Contains ("label \"1\" at 302,140", Play.Stage ("Scroll Layer"));
		Assert.Contains ("sprite Pointer", Play.Screen);

		// A building adds its own output; the multiplier, saved or just bought, applies once, to the sum.
		Play.Start ("Cookies=100000100", "CPSMultiplier=1.5", "StoreItem0Upgrade2Purchased=1", "StoreItem0Upgrade4Purchased=1",
			"StoreItem0Upgrade5Purchased=1", "StoreItem0Upgrade6Purchased=1", "StoreItem0Upgrade7Purchased=1");
		Play.Do ("tap 288 66", "wait 0.5", "tap 30 200", "wait 0.5", "tap 276 268", "wait 0.5", "tap 160 140", "wait 0.1");
		Assert.Equal ("0.1", Play.Saved ("CPS"));
	}

	[Fact]
	public void TheFirstTimeABuildingIsAffordableItUnlocksAndTheNextRowAppears () {
		Play.Start ();
		// Fourteen taps give 14 cookies, one short of the first building's 15, so it stays locked.
		// The fifteenth unlocks it and marks the third row visible.
		Play.Taps (14, 160, 240);
		Assert.Equal ("0", Play.Saved ("StoreItem1Unlocked"));
		Play.Taps (1, 160, 240);
		Assert.Equal ("1", Play.Saved ("StoreItem1Unlocked"));
		Assert.Equal ("1", Play.Saved ("StoreItem3Visible"));

		Play.Do ("tap 288 66", "wait 0.5");
		string store = Play.Stage ("Scroll Layer");
		Assert.Contains ("sprite Shop_Cursor", store);
		Assert.Contains ("label \"Cursor\"", store);
		Assert.DoesNotContain ("label \"Grandma\"", store);
		// Dragging the list up by 80 points brings the next row's price, 500, into view.
		Play.Do ("drag 160 80 160 160");
		Assert.Contains ("label \"500\"", Play.Stage ("Scroll Layer"));
	}

	[Fact]
	public void UpgradesAppearAtTheirThresholdsSortedByCostAndCountedOnTheBadge () {
		// The badge was saved at 0 and reads 3 after one frame, one for each upgrade that now
		// qualifies.
		Play.Start ("Cookies=10000", "StoreItem1=1", "CPS=0.1", "StoreBadgeCount=0");
		Play.Do ("wait 0.1");
		Assert.Contains ("label \"3\" at 269,76", Play.Screen);

		Play.Do ("tap 288 66", "wait 0.5");
		// Upgrades sit 60 points apart, cheapest first. The trailing space keeps Upgrade1 from
		// also matching longer names such as Upgrade10.
		Assert.Equal (new Vector2 (30, 200), Play.At ("sprite Upgrade1 "));
		Assert.Equal (new Vector2 (90, 200), Play.At ("sprite Upgrade2 "));
		Assert.Equal (new Vector2 (150, 200), Play.At ("sprite Upgrade48 "));
	}

	[Fact]
	public void AnUpgradeIsBoughtThroughItsConfirmationOrDismissed () {
		// 150 cookies cover the first upgrade's 100, leaving 50 once it is bought.
		Play.Start ("Cookies=150", "StoreItem1=1", "CPS=0.1");
		Play.Do ("tap 288 66", "wait 0.5", "tap 30 200", "wait 0.5");
		string dialog = Play.Stage ("Ad Layer");
		Assert.Contains ("label \"Purchase Upgrade?\"", dialog);
		Assert.Contains ("label \"Taps gains +1 cookie per tap.", dialog);
		Assert.Contains ("label \"100\"", dialog);

		Play.Do ("tap 294 398", "tap 160 140", "wait 0.5");
		Assert.DoesNotContain ("Purchase Upgrade?", Play.Screen);
		// A tap at 160,140 while the dialog is open closes it without reaching the building row
		// beneath, so StoreItem1 stays 1.
		Play.Do ("tap 30 200", "wait 0.5", "tap 160 140", "wait 0.5");
		Assert.DoesNotContain ("Purchase Upgrade?", Play.Screen);
		Assert.Equal ("1", Play.Saved ("StoreItem1"));

		// Confirming at 276,268 buys it: 150 − 100 = 50. The later tap at 276,310 buys nothing.
		// Upgrade2 moves into the first slot and each cookie tap now gives 2.
		Play.Do ("tap 30 200", "wait 0.5", "tap 276 268", "tap 276 310", "wait 0.5");
		Assert.DoesNotContain ("Purchase Upgrade?", Play.Screen);
		Assert.Equal ("50", Play.Count);
		Assert.Equal ("1", Play.Saved ("StoreItem1Upgrade1Purchased"));
		Assert.Equal (new Vector2 (30, 200), Play.At ("sprite Upgrade2 "));
		Assert.DoesNotContain ("Upgrade1 ", Play.Screen);
		Play.Do ("tap 160 240");
		Assert.Contains ("label \"+2\"", Play.Screen);

		// With 50 left the next upgrade can't be afforded, so confirming leaves the dialog open
		// and the upgrade unbought.
		Play.Do ("tap 30 200", "wait 0.5", "tap 276 268", "wait 0.5");
		Assert.Contains ("Purchase Upgrade?", Play.Screen);
		Assert.Equal ("0", Play.Saved ("StoreItem1Upgrade2Purchased"));
	}

	[Fact]
	public void TheStoreToggleOpensAndClosesTheStoreWithAnAnimationAndOpeningClearsTheBadge () {
		Play.Start ();
		// 0.1 s into opening, the toggle lies between its closed height 66 and its open height
		// 186. By 0.3 s it has arrived, and closing returns it to 66 within 0.3 s.
		Play.Do ("tap 288 66", "wait 0.1");
		float y = Play.At ("button StoreToggleButton").y;
		Assert.InRange (y, 67, 185);
		Assert.DoesNotContain ("StoreToggleButtonTag", Play.Screen);
		Assert.Equal ("0", Play.Saved ("StoreBadgeCount"));

		Play.Do ("wait 0.2");
		Assert.Equal (186, Play.At ("button StoreToggleButton").y);
		Assert.Contains ("button ShopItemBackgrounEdge at 160,140", Play.Stage ("Scroll Layer"));

		Play.Do ("tap 288 186", "wait 0.3");
		Assert.Equal (66, Play.At ("button StoreToggleButton").y);
		Assert.DoesNotContain ("ShopItemBackgrounEdge", Play.Screen);
	}

	[Fact]
	public void DraggingAListScrollsItClearsTheBadgeAndBuysNothing () {
		Play.Start ("Cookies=115", "StoreItem1Unlocked=1", "StoreItem2Unlocked=1", "StoreItem3Visible=1");
		// Buying the first row (115 − 15 = 100) raises the badge tag. A drag that starts on the
		// second row then scrolls the list instead of buying, and clears the tag.
		Play.Do ("tap 288 66", "wait 0.5", "tap 160 140", "wait 0.1");
		Assert.Contains ("StoreToggleButtonTag", Play.Screen);

		Play.Do ("drag 160 80 160 160", "wait 0.1");
		Assert.Equal ("100", Play.Count);
		Assert.Equal ("0", Play.Saved ("StoreItem2"));
		Assert.DoesNotContain ("StoreToggleButtonTag", Play.Screen);
		Assert.Contains ("label \"500\" at 89,68", Play.Stage ("Scroll Layer"));
	}

	[Fact]
	public void MoreAppsShowsTheIconsOpensAStorePageAndIsDismissed () {
		Play.Start ();
		// While this dialog is open a tap on the cookie adds nothing. The icon at 44,345 opens
		// that app's store page, and taps at 300,390 or 20,470 close the dialog.
		Play.Do ("tap 285 446", "wait 0.5");
		string dialog = Play.Stage ("Ad Layer");
		foreach (string icon in new[] { "App2", "App3", "App5", "App6", "App7", "App8", "App10" }) {
			Assert.Contains ("button " + icon + " ", dialog);
		}

		Play.Do ("tap 160 240", "tap 44 345");
		Assert.Equal ("0", Play.Count);
		Assert.Contains ("open url: https://play.google.com/store/apps/details?id=com.weltania.amazingcandyadventure", Play.Output.ToString ());

		Play.Do ("tap 300 390", "wait 0.5");
		Assert.DoesNotContain ("App2", Play.Screen);
		Play.Do ("tap 285 446", "wait 0.5", "tap 20 470", "wait 0.5");
		Assert.DoesNotContain ("App2", Play.Screen);
	}

	[Fact]
	public void ComingBackAddsOfflineEarningsAndSaysSo () {
		// 10 per second times the offline multiplier 0.5 over 100 seconds away gives 500. The half
		// second played after resuming adds up to about 5 more, hence 500 to 510.
		Play.Start ("CPS=10", "OfflineCPSMultiplier=0.5");
		Play.Do ("pause");
		PlayerPrefs.SetString ("LastClosedTime", DateTime.Now.AddSeconds (-100).Ticks.ToString ());
		Play.Do ("resume", "wait 0.5");

		Assert.Contains ("label \"You earned 500 cookies while you were", Play.Stage ("Ad Layer"));
		Assert.InRange (int.Parse (Play.Count), 500, 510);
		Assert.False (PlayerPrefs.HasKey ("LastClosedTime"));
	}

	[Fact]
	public void TheBackKeyAsksToQuitNoClosesTheDialogAndYesQuitsAndSaves () {
		Play.Start ();
		// While the quit dialog is up a tap on the cookie adds nothing. No at 60,154 closes it so
		// the next tap counts, and Yes at 260,154 quits and saves the one cookie.
		Play.Do ("back");
		string dialog = Play.Stage ("Modal Layer");
		Assert.Contains ("label \"" + GameConfig.kAppName + "\"", dialog);
		Assert.Contains ("label \"No\" at 60,154", dialog);
		Assert.Contains ("label \"Yes\" at 260,154", dialog);

		Play.Do ("tap 160 240");
		Assert.Equal ("0", Play.Count);
		Play.Do ("tap 60 154", "tap 160 240");
		Assert.DoesNotContain ("\"Yes\"", Play.Screen);
		Assert.Equal ("1", Play.Count);

		Play.Do ("back", "tap 260 154");
		Assert.Contains ("app quits", Play.Output.ToString ());
		Assert.False (Player.running);
		Assert.Equal ("1", Play.Saved ("Cookies"));
	}

	[Fact]
	public void TheBannerIsCoveredByABlackBandOfFiftyPointsOrNinetyOnATablet () {
		// The default phone, 640x960 pixels at 326 dpi, is 320x480 points. The 50-point band spans
		// the bottom, and entries print their centre, so it shows at 160,25.
		Play.Start ();
		Assert.Contains ("sprite WhiteSquare at 160,25 size 320x50", Play.Stage ("Ad Layer"));

		// A 1536x2048 screen has a 2560-pixel diagonal, about 9.7 inches at 264 dpi, so it is a
		// tablet. At 384 points wide (4 pixels a point) the band is 90 points, centred at 45, and
		// lifts the toggle by the extra 40, from 66 to 106.
		Play.StartOn (1536, 2048, 264);
		Assert.Contains ("sprite WhiteSquare at 192,45 size 384x90", Play.Stage ("Ad Layer"));
		Assert.Equal (106, Play.At ("button StoreToggleButton").y);
	}

	[Fact]
	public void QuotesScrollAcrossOneAfterAnotherRoundAndRound () {
		Play.Start ();
		Play.Do ("wait 5");
		Assert.True (Play.At ("label \"" + GameConfig.kQuotes [0] + "\"").x < 320 + 330 / 2);

		List<string> seen = new List<string> { GameConfig.kQuotes [0] };
		// Once a second for up to 200 seconds, each quote that replaces the last one seen is
		// noted. This stops after one more than all the quotes, and the expected list is every
		// quote in order, then the first again.
		for (int second = 0; second < 200 && seen.Count <= GameConfig.kQuotes.Length; second++) {
			Play.Do ("wait 1");
			string quote = Array.Find (GameConfig.kQuotes, q => Play.Screen.Contains ("label \"" + q + "\""));
			if (quote != null && quote != seen [seen.Count - 1]) seen.Add (quote);
		}
		List<string> expected = new List<string> (GameConfig.kQuotes) { GameConfig.kQuotes [0] };
		Assert.Equal (expected, seen);
	}

	[Fact]
	public void ProgressIsSavedAndRestoredAtTheNextStart () {
		Play.Start ("Cookies=615");
		// 615 − 15 for one building leaves 600, which quitting saves and restarting restores,
		// along with the rate, the badge and the pointer sprite.
		Play.Do ("tap 288 66", "wait 0.5", "tap 160 140", "wait 0.1", "quit");
		Play.Restart ();
		Assert.Equal ("600", Play.Count);
		Assert.Contains ("label \"per second: 0.1\"", Play.Screen);
		Assert.Contains ("label \"2\" at 269,76", Play.Screen);
		Assert.Contains ("sprite Pointer", Play.Screen);

		Play.Do ("tap 288 66", "wait 0.5");
		Assert.Contains ("label \"1\" at 302,140", Play.Stage ("Scroll Layer"));
		// After the first upgrade is bought and the game restarts, the rate is 0.2, only Upgrade2
		// is still offered and a tap gives +2.
		Play.Do ("tap 30 200", "wait 0.5", "tap 276 268", "wait 0.5", "quit");
		Play.Restart ();
		Assert.Contains ("label \"per second: 0.2\"", Play.Screen);
		Assert.Contains ("sprite Upgrade2 ", Play.Screen);
		Assert.DoesNotContain ("sprite Upgrade1 ", Play.Screen);
		Play.Do ("tap 160 240");
		Assert.Contains ("label \"+2\"", Play.Screen);
	}

	[Fact]
	public void NumbersAreFormattedAndDialogTextIsWrapped () {
		Play.Start ("Cookies=1234567");
		// 1234567 shows as 1.235 million, rounded to three decimals, and the quit text is broken
		// into lines.
		Assert.Equal ("1.235 million", Play.Count);
		Play.Do ("back");
		Assert.Contains ("label \"Leaving so soon? The ovens\\nwill miss you.\\n\"", Play.Stage ("Modal Layer"));

		CultureInfo culture = CultureInfo.CurrentCulture;
		// German culture would write 1.234,5, so reading 1,234.5 shows the rate ignores the
		// current culture. The finally block restores the culture for other tests.
		CultureInfo.CurrentCulture = new CultureInfo ("de-DE");
		try {
			Play.Start ("CPS=1234.5", "CPSMultiplier=1");
			Assert.Contains ("label \"per second: 1,234.5\"", Play.Screen);
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void TheBackgroundMovesEachFrame () {
		Play.Start ("StoreItem1=1");
		Vector2 milk = Play.At ("sprite Milk");
		Vector2 pointer = Play.At ("sprite Pointer");
		// Takes the rest of SunBurst's line, its place and size, to check that it changes within
		// 0.25 s.
		string sunburst = Play.Screen.Split ("sprite SunBurst") [1].Split ('\n') [0];
		Func<int> fallenCookies = () => {
			// Sprites of one name in one container print as a single entry with " x" and their
			// count, so the regex reads that count, or gives 1 for a lone sprite and 0 for none.
			System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match (Play.Screen, "sprite CookieSmall( x(\\d+))? at");
			return !match.Success ? 0 : match.Groups [2].Success ? int.Parse (match.Groups [2].Value) : 1;
		};
		int cookies = fallenCookies ();

		Play.Do ("wait 0.25");
		Assert.True (Play.At ("sprite Milk").x > milk.x);
		Assert.DoesNotContain (sunburst, Play.Screen);
		Vector2 tapped = Play.At ("sprite Pointer");
		Func<Vector2, double> distance = p => Math.Sqrt ((p.x - 160) * (p.x - 160) + (p.y - 240) * (p.y - 240));
		// Measures distance from the cookie's centre at 160,240. After 0.25 s the pointer must be
		// more than 2 points closer.
		Assert.True (distance (tapped) < distance (pointer) - 2);
		Play.Do ("wait 1");
		Assert.True (fallenCookies () > cookies);
		Play.Do ("wait 30");
		// 30 seconds later the sunburst still changes from one quarter second to the next.
		sunburst = Play.Screen.Split ("sprite SunBurst") [1].Split ('\n') [0];
		Play.Do ("wait 0.25");
		Assert.DoesNotContain (sunburst, Play.Screen);
	}
}
