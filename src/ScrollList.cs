/*
 * Lays out FScrollListItem children in a single row or column inside a scroll container and grows
 * the scrollable content size by itemSize per item. Item click callbacks are forwarded through
 * onItemClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum FScrollListType {
	Vertical,
	Horizontal
}

public class FScrollList : FScrollContainer {

	public delegate void OnItemClick(FScrollListItem item);

	public OnItemClick onItemClick;

	List<FScrollListItem> _items;

	float _itemSize;

	FScrollListType _type;


	public FScrollList(FScrollListType type, float width, float height, float itemSize) : base(width, height) {

		_type = type;
		_items = new List<FScrollListItem>();

		_itemSize = itemSize;
	}

	#region Public methods & properties

	public int Count {
		get { return _items.Count;}
	}

	public List<FScrollListItem> Items {
		get {return _items;}
	}

	public float ItemSize {
		get {return _itemSize;}
	}

	public void AddItem(FScrollListItem item) {

		if (_type == FScrollListType.Vertical) {

			// Items go downward from the top: with itemSize 100 the y values are 50, -50, -150, …,
			// and each item is centred horizontally.
			float itemY = _itemSize * 0.5f - _itemSize * _items.Count;

			item.x = _width * 0.5f;
			item.y = itemY;

			_contentWidth = _width;
			_contentHeight += _itemSize;

		} else {

			// With itemSize 100 the x values are 50, 150, 250; y is left unchanged.
			float itemX = _itemSize * 0.5f + _itemSize * _items.Count;

			item.x = itemX;

			_contentWidth += _itemSize;
			_contentHeight = _height;
		}

		_items.Add(item);

		item.onItemClick += Item_HandleSignalRelease;
		contentContainer.AddChild(item);
	}

	public void RemoveItem(FScrollListItem item) {

		// The item must be in the list; otherwise the index is -1 and the shifting loop below
		// would read _items[-1].
		int itemIndex = _items.IndexOf(item);

		Vector2 position = item.GetPosition();

		contentContainer.RemoveChild(item);
		_items.Remove(item);
		item.onItemClick -= Item_HandleSignalRelease;

		if (_type == FScrollListType.Horizontal) {
			_contentWidth -= _itemSize;

			// Each following item takes its predecessor's slot, starting from the removed item's
			// old position.
			for (int i = itemIndex; i < _items.Count; i++) {
				_items[i].x = position.x;

				position.x += _itemSize;
			}

			// Clamps content x to the range [_width - _contentWidth, 0]. The upper clamp runs
			// second, so content narrower than the view ends at 0. Example: width 300 and content
			// 200 first give 100, which then becomes 0.
			if (_contentContainer.x < _width - _contentWidth) {
				_contentContainer.x = _width - _contentWidth;
			}

			if (_contentContainer.x > 0) {
				_contentContainer.x = 0;
			}
		} else {
			_contentHeight -= _itemSize;

			for (int i = itemIndex; i < _items.Count; i++) {
				_items[i].y = position.y;

				position.y -= _itemSize;
			}

			// Content y stays within [0, _contentHeight - _height], as a drag clamps it.
			if (_contentContainer.y > _contentHeight - _height) {
				_contentContainer.y = _contentHeight - _height;
			}

			if (_contentContainer.y < 0) {
				_contentContainer.y = 0;
			}
		}
	}

	#endregion

	#region Signal Handlers

	private void Item_HandleSignalRelease(FScrollListItem item) {

		if (onItemClick != null) {
			onItemClick(item);
		}
	}

	#endregion
		
}

public class FScrollListItem : FContainer {

	public delegate void OnItemClick(FScrollListItem item);

	public OnItemClick onItemClick;

	/// <summary>
	/// Starts true; FScrollList itself never reads it.
	/// </summary>
	bool _locked = true;

	public FScrollListItem() : base() {}

	public bool Locked {
		get {return _locked;}
		set {_locked = value;}
	}
}
