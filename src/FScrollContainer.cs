/*
 * Base of the scroll lists: a view width by height that holds a content container. Its local frame
 * runs x 0..width and y -height/2..height/2. A touch that begins inside calls onListTouched, and
 * dragging moves the content, clamped to its size. The nodes in the content take their touches
 * through touchManager, updated each frame while the list holds a touch; once a drag passes a few
 * points touchManager.isScrolling turns on, so the row under the finger is not clicked, and it
 * turns off when the finger lifts.
 */
using System;
using UnityEngine;

public class FScrollContainer : FContainer, FSingleTouchableInterface {

	const float kScrollThreshold = 8.0f;

	public delegate void OnListTouched();

	public OnListTouched onListTouched;

	protected FContainer _contentContainer;
	protected float _width;
	protected float _height;
	protected float _contentWidth;
	protected float _contentHeight;

	FScrollTouchManager _touchManager;
	bool _isTouched;
	bool _touchEnded;
	Vector2 _touchStart;
	Vector2 _contentStart;

	public FScrollContainer(float width, float height) {
		_width = width;
		_height = height;
		_touchManager = new FScrollTouchManager();

		_contentContainer = new FContainer();
		AddChild(_contentContainer);

		ListenForUpdate(HandleUpdate);
		AddEnabler(new FNodeEnablerForSingleTouch(this));
	}

	#region Public methods & properties

	public FContainer contentContainer {
		get { return _contentContainer; }
	}

	public FScrollTouchManager touchManager {
		get { return _touchManager; }
	}

	public int touchPriority {
		get { return depth; }
	}

	public float GetHeight() {
		return _height;
	}

	public float GetVisibleHeight() {
		return isVisible ? _height : 0;
	}

	#endregion

	#region Touch handlers

	public bool HandleSingleTouchBegan(FTouch touch) {
		Vector2 point = GlobalToLocal(touch.position);

		if (!IsAncestryVisible() || point.x < 0 || point.x > _width || Math.Abs(point.y) > _height / 2) {
			return false;
		}

		_isTouched = true;
		_touchEnded = false;
		_touchStart = point;
		_contentStart = _contentContainer.GetPosition();

		if (onListTouched != null) {
			onListTouched();
		}
		return true;
	}

	public void HandleSingleTouchMoved(FTouch touch) {
		Vector2 drag = GlobalToLocal(touch.position) - _touchStart;

		if (!_touchManager.isScrolling && Math.Max(Math.Abs(drag.x), Math.Abs(drag.y)) > kScrollThreshold) {
			_touchManager.isScrolling = true;
		}

		if (_touchManager.isScrolling) {
			// x within [_width - _contentWidth, 0] and y within [0, _contentHeight - _height]; the
			// clamp towards 0 runs second, so content smaller than the view stays at 0.
			_contentContainer.x = Math.Min(Math.Max(_contentStart.x + drag.x, _width - _contentWidth), 0);
			_contentContainer.y = Math.Max(Math.Min(_contentStart.y + drag.y, _contentHeight - _height), 0);
		}
	}

	public void HandleSingleTouchEnded(FTouch touch) {
		_touchEnded = true;
		_touchManager.isScrolling = false;
	}

	public void HandleSingleTouchCanceled(FTouch touch) {
		HandleSingleTouchEnded(touch);
	}

	#endregion

	private void HandleUpdate() {
		if (_isTouched) {
			_touchManager.Update();

			if (_touchEnded) {
				_isTouched = false;
			}
		}
	}
}
