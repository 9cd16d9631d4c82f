/*
 * Scroll list row for one building upgrade: a background button, an icon and a dark overlay, added
 * in that order, with the upgrade's data held read-only. Releasing the button hands the row to the
 * inherited click callback. Disable shows the overlay and locks the row, and Enable reverses both.
 */
using UnityEngine;

public class UpgradeItem : FScrollListItem {
	private int _id;
	private string _description;
	private float _cost;
	private string _upgradePurchasedId;
	private FContainer _disabledOverlay;
	private int _buildingIndex;
	private int _upgradeIndex;

	public UpgradeItem(float width, float height, string icon, int id, string description, float cost, string upgradePurchasedId, int buildingIndex, int upgradeIndex) {
		_upgradeIndex = upgradeIndex;
		_id = id;
		_description = description;
		_cost = cost;
		_upgradePurchasedId = upgradePurchasedId;
		_buildingIndex = buildingIndex;

		FScrollButton item = new FScrollButton ("UpgradeBackground", "UpgradeBackground", null, null);
		// Shifts the button so its left edge meets the row's left edge; for a width of 600 and a
		// 500-wide sprite, x is -300 + 250 = -50.
		item.x = (width * -0.5f) + (item.sprite.width / 2.0f);
		item.SignalRelease += Item_HandleSignalRelease;
		AddChild (item);

		FSprite thumb = new FSprite (icon);
		thumb.scale = 0.5f;
		AddChild (thumb);

		// Added after the button and icon so it draws above them.
		_disabledOverlay = new FContainer ();
		AddChild (_disabledOverlay);

		FSprite overlay = new FSprite ("UpgradeBackground");
		overlay.x = item.x;
		overlay.color = Color.black;
		overlay.alpha = 0.59f;
		_disabledOverlay.AddChild (overlay);
	}
	public int UpgradeIndex {
		get {
			return _upgradeIndex;
		}
	}
	public int Id {
		get {
			return _id;
		}
	}
	public string Description {
		get {
			return _description;
		}
	}
	public float Cost {
		get {
			return _cost;
		}
	}
	public string UpgradePurchasedId {
		get {
			return _upgradePurchasedId;
		}
	}
	public int BuildingIndex {
		get {
			return _buildingIndex;
		}
	}
	private void Item_HandleSignalRelease (FButton button) {
		if (onItemClick != null) {
			onItemClick (this);
		}
	}
	public void Disable() {
		_disabledOverlay.isVisible = true;
		Locked = true;
	}
	public void Enable() {
		_disabledOverlay.isVisible = false;
		Locked = false;
	}
}
