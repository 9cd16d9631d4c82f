/*
 * Scroll list row for one building: a background button, the building's icon and name (hidden
 * until Unlock), its cost and the quantity owned, and a dark overlay, added in that order. The
 * quantity is read from the save under Id. Releasing the button hands the row to the inherited
 * click callback. Disable shows the overlay and locks the row, and Enable reverses both.
 */
using UnityEngine;

public class BuildingItem : FScrollListItem {
	private string _id;
	private int _index;
	private float _cost;
	private float _cps;
	private FSprite _icon;
	private FLabel _nameLabel;
	private FLabel _quantityLabel;
	private FContainer _disabledOverlay;

	public BuildingItem(float width, float height, string icon, string name, string id, float cps, float cost, int index) {
		_id = id;
		_cps = cps;
		_cost = cost;
		_index = index;

		FScrollButton item = new FScrollButton ("ShopItemBackgrounEdge", "ShopItemBackgrounEdge", null, null);
		item.x = (width * -0.5f) + (item.sprite.width / 2.0f);
		item.SignalRelease += Item_HandleSignalRelease;
		AddChild (item);

		_icon = new FSprite (icon);
		_icon.x = (width * -0.5f) + (height / 2.0f);
		_icon.isVisible = false;
		AddChild (_icon);

		_nameLabel = new FLabel (GameConfig.kFontName, name);
		_nameLabel.alignment = FLabelAlignment.Left;
		_nameLabel.scale = 0.7f;
		_nameLabel.x = (width * -0.5f) + height;
		_nameLabel.y = height * 0.2f;
		_nameLabel.isVisible = false;
		AddChild (_nameLabel);

		FSprite costIcon = new FSprite ("CookieSmall");
		costIcon.scale = 0.5f;
		costIcon.x = _nameLabel.x + costIcon.width / 2.0f;
		costIcon.y = height * -0.2f;
		AddChild (costIcon);

		FLabel costLabel = new FLabel (GameConfig.kFontName, Util.FormatNumber (cost, 0));
		costLabel.alignment = FLabelAlignment.Left;
		costLabel.scale = 0.6f;
		costLabel.x = costIcon.x + costIcon.width;
		costLabel.y = costIcon.y;
		AddChild (costLabel);

		_quantityLabel = new FLabel (GameConfig.kFontName, Quantity.ToString ());
		_quantityLabel.alignment = FLabelAlignment.Right;
		_quantityLabel.x = (width * 0.5f) - (height * 0.2f);
		AddChild (_quantityLabel);

		// Added last so it draws above everything else in the row.
		_disabledOverlay = new FContainer ();
		AddChild (_disabledOverlay);

		FSprite overlay = new FSprite ("ShopItemBackgrounEdge");
		overlay.x = item.x;
		overlay.color = Color.black;
		overlay.alpha = 0.59f;
		_disabledOverlay.AddChild (overlay);
	}
	public string Id {
		get {
			return _id;
		}
	}
	public int Index {
		get {
			return _index;
		}
	}
	public float Cost {
		get {
			return _cost;
		}
	}
	public float CPS {
		get {
			return _cps;
		}
		set {
			_cps = value;
		}
	}
	public int Quantity {
		get {
			return PlayerPrefs.GetInt (_id);
		}
	}
	private void Item_HandleSignalRelease (FButton button) {
		if (onItemClick != null) {
			onItemClick (this);
		}
	}
	public void Unlock() {
		_icon.isVisible = true;
		_nameLabel.isVisible = true;
	}
	public void Disable() {
		_disabledOverlay.isVisible = true;
		Locked = true;
	}
	public void Enable() {
		_disabledOverlay.isVisible = false;
		Locked = false;
	}
	public void PurchaseOne() {
		_quantityLabel.text = Quantity.ToString ();

		TweenChain tc = new TweenChain ();
		tc.append (new Tween (_quantityLabel, 0.1f, new TweenConfig ().floatProp ("scale", 1.5f)));
		tc.append (new Tween (_quantityLabel, 0.1f, new TweenConfig ().floatProp ("scale", 1.0f)));
		tc.play ();
	}
}
