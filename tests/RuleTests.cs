// The rules the jobs rest on, related cases grouped.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Some cases call library types directly; the rest start the game through Play with a hand-written
/// save and then read back save keys or the screen.
/// </summary>
public class RuleTests {
	[Theory]
	[InlineData (1234567.0, 0, "1.235 million")]
	[InlineData (1234.0, 0, "1,234")]
	[InlineData (12.34, 1, "12.3")]
	[InlineData (0.96, 1, "1.0")]
	[InlineData (999999999.0, 0, "1 billion")]
	[InlineData (-1234.5, 1, "-1,234.5")]
	[InlineData (1e40, 0, "Infinity")]
	public void FormatNumberGroupsRoundsAndNamesLargeNumbers (double value, int decimalPlaces, string expected) {
		// The cases cover comma grouping below a million, a named scale with three decimals from a
		// million up, 999999999 rounding up to "1 billion", and "Infinity" for 1e40.
		Assert.Equal (expected, Util.FormatNumber (value, decimalPlaces));
	}

	[Theory]
	[InlineData ("hello world", 5, "hello\nworld\n")]
	[InlineData ("a bc", 3, "a\nbc\n")]
	[InlineData ("abcdefgh", 3, "abc\ndef\ngh\n")]
	[InlineData ("one\n\ntwo", 10, "one\n\ntwo\n")]
	[InlineData ("", 10, "")]
	public void WordWrapBreaksAtSpacesOrAtTheWidth (string text, int width, string expected) {
		// Both sides use Environment.NewLine because WordWrap reads and writes platform line
		// breaks; each output line ends with one, a word longer than the width is split, and empty
		// input stays empty.
		Assert.Equal (expected.Replace ("\n", Environment.NewLine), FDialog.WordWrap (text.Replace ("\n", Environment.NewLine), width));
	}

	[Fact]
	public void ScrollListsPlaceItemsInOrderAndCloseTheGapOnRemoval () {
		// With these arguments the three items land at y 50, -50 and -150, each 100 below the
		// last, all centred at x 150.
		FScrollList column = new FScrollList (FScrollListType.Vertical, 300, 200, 100);
		for (int i = 0; i < 3; i++) column.AddItem (new FScrollListItem ());
		Assert.Equal (new[] { 50f, -50f, -150f }, Array.ConvertAll (column.Items.ToArray (), item => item.y));
		Assert.All (column.Items, item => Assert.Equal (150f, item.x));
		// With the content scrolled to 100, removing the first item moves the others up one step
		// and puts the scroll back to 0.
		column.contentContainer.y = 100;
		column.RemoveItem (column.Items [0]);
		Assert.Equal (new[] { 50f, -50f }, Array.ConvertAll (column.Items.ToArray (), item => item.y));
		Assert.Equal (0f, column.contentContainer.y);

		FScrollList row = new FScrollList (FScrollListType.Horizontal, 100, 100, 100);
		FScrollListItem[] items = { new FScrollListItem (), new FScrollListItem (), new FScrollListItem () };
		foreach (FScrollListItem item in items) row.AddItem (item);
		// After removal the scroll ends at -100 rather than the -150 that shifting by one item
		// would give.
		row.contentContainer.x = -250;
		row.RemoveItem (items [0]);
		Assert.Equal (new[] { 50f, 150f }, Array.ConvertAll (row.Items.ToArray (), item => item.x));
		Assert.Equal (-100f, row.contentContainer.x);

		// In a row 300 wide, two items of 100 need no scroll, so the -50 offset goes back to 0
		// once one is removed.
		FScrollList wide = new FScrollList (FScrollListType.Horizontal, 300, 100, 100);
		wide.AddItem (items [0]);
		wide.AddItem (items [1]);
		wide.contentContainer.x = -50;
		wide.RemoveItem (items [1]);
		Assert.Equal (0f, wide.contentContainer.x);
	}

	[Fact]
	public void DraggingStopsAtTheEndOfTheListAndATinyDragStillClicksTheRow () {
		// A long drag down still leaves the "3,000" label at y 68, and a 4-point drag over that
		// row counts as a tap and buys one StoreItem3.
		Play.Start ("Cookies=600", "StoreItem1Unlocked=1", "StoreItem2Unlocked=1", "StoreItem3Visible=1");
		Play.Do ("tap 288 66", "wait 0.5", "drag 160 60 160 400");
		Assert.Equal (68, Play.At ("label \"3,000\"").y);
		Play.Do ("drag 160 140 160 144");
		Assert.Equal ("1", Play.Saved ("StoreItem3"));
	}

	[Fact]
	public void EnoughCookiesUnlockEveryBuildingUpToEleven () {
		// 100000000000 cookies is enough to unlock building 11 but sets no visibility flag for
		// building 12.
		Play.Start ("Cookies=100000000000");
		Assert.Equal ("1", Play.Saved ("StoreItem11Unlocked"));
		Assert.Null (Play.Saved ("StoreItem12Visible"));
	}

	[Theory]
	[InlineData ("StoreItem1=9", "StoreItem1Upgrade3Unlocked", "0")]
	[InlineData ("StoreItem1=10", "StoreItem1Upgrade3Unlocked", "1")]
	[InlineData ("Cookies=9999998", "StoreItem0Upgrade1Unlocked", "0")]
	[InlineData ("Cookies=9999999", "StoreItem0Upgrade1Unlocked", "1")]
	public void UpgradesUnlockAtTheirQuantityOrCookieThreshold (string save, string key, string unlocked) {
		// Each pair sits one step either side of a threshold: quantity 9 against 10, and 9999998
		// cookies against 9999999.
		Play.Start (save);
		Play.Do ("wait 0.1");
		Assert.Equal (unlocked, Play.Saved (key));
	}

	[Theory]
	[InlineData ("Cookies=1000 StoreItem2=2 CPS=1", "CPS", 1.6f)]
	[InlineData ("Cookies=10000 StoreItem2=2 CPS=1 StoreItem2Upgrade1Unlocked=1 StoreItem2Upgrade1Purchased=1", "CPS", 2.6f)]
	[InlineData ("Cookies=100000", "OfflineCPSMultiplier", 0.05f)]
	[InlineData ("Cookies=100000000 StoreItem0Upgrade4Purchased=1 StoreItem0Upgrade5Purchased=1 StoreItem0Upgrade6Purchased=1 StoreItem0Upgrade7Purchased=1 StoreItem0Upgrade2Purchased=1", "CPSMultiplier", 1.05f)]
	public void TheCheapestUpgradeAppliesItsEffectWhenBought (string save, string key, float expected) {
		// The save is split on spaces into key=value lines; the expected numbers are read from the
		// save after "quit", with four decimal places of tolerance.
		Play.Start (save.Split (' '));
		Play.Do ("tap 288 66", "wait 0.5", "tap 30 200", "wait 0.5", "tap 276 268", "wait 0.5", "quit");
		Assert.Equal (expected, Play.SavedNumber (key), 4);
	}

	[Fact]
	public void OfflineEarningsAtTheNextStartArePerSecondTimesMultipliersTimesSecondsAway () {
		// 4 per second × 1.5 × 0.1 × 200 seconds gives 120; without the multipliers in the save no
		// message appears and LastClosedTime is dropped.
		string closed = "LastClosedTime=" + DateTime.Now.AddSeconds (-200).Ticks;
		Play.Start ("CPS=4", "CPSMultiplier=1.5", "OfflineCPSMultiplier=0.1", closed);
		Play.Do ("wait 0.5");
		Assert.Contains ("label \"You earned 120 cookies", Play.Stage ("Ad Layer"));

		Play.Start ("CPS=4", closed);
		Play.Do ("wait 0.5");
		Assert.DoesNotContain ("You earned", Play.Screen);
		Assert.Null (Play.Saved ("LastClosedTime"));
	}

	[Fact]
	public void AutosaveWritesOnlyWhenLifetimeCookiesGrew () {
		// Idle for 31 seconds writes no save; one tap and another 31 seconds writes
		// CookiesLifetime=1.
		Play.Start ();
		string path = Play.SavePath;
		File.Delete (path);
		Play.Do ("wait 31");
		Assert.False (File.Exists (path));

		Play.Do ("tap 160 240", "wait 31");
		Assert.Equal ("1", Play.Saved ("CookiesLifetime"));
	}
}
