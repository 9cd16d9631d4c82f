/*
 * Replacement for Futile's FButton and FTouchManager, written from the game's calls. A touch goes
 * to the target with the highest priority that takes it (for a button: the later it is drawn, the
 * higher), and that target alone follows the touch until it ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FButton : FContainer, FSingleTouchableInterface {
	public event Action<FButton> SignalPress;
	public event Action<FButton> SignalRelease;

	FSprite _sprite;
	FAtlasElement _upElement, _downElement;
	Color _upColor = Color.white, _downColor = Color.white;
	string _soundName;
	protected FNodeEnabler _touchEnabler;

	/// <summary>
	/// overElementName is ignored in this stub, while Futile's FButton uses that element for the
	/// look shown while the mouse is over the button.
	/// </summary>
	public FButton (string upElementName, string downElementName = null, string overElementName = null, string soundName = null) {
		_upElement = Futile.atlasManager.GetElementWithName (upElementName);
		_downElement = downElementName == null ? _upElement : Futile.atlasManager.GetElementWithName (downElementName);
		_soundName = soundName;
		_sprite = new FSprite (upElementName);
		AddChild (_sprite);
		_touchEnabler = new FNodeEnablerForSingleTouch (this);
		AddEnabler (_touchEnabler);
	}

	public FSprite sprite {
		get { return _sprite; }
	}

	public int touchPriority {
		get { return depth; }
	}

	public void SetColors (Color upColor, Color downColor) {
		_upColor = upColor;
		_downColor = downColor;
		_sprite.color = upColor;
	}

	public bool HandleSingleTouchBegan (FTouch touch) {
		if (!IsAncestryVisible () || !Contains (touch)) {
			return false;
		}
		_sprite.element = _downElement;
		_sprite.color = _downColor;
		if (SignalPress != null) SignalPress (this);
		return true;
	}

	/// <summary>
	/// Empty in this stub, so a finger slid off the button keeps the down look until it lifts,
	/// whereas Futile's FButton swaps back to the up element as the touch leaves.
	/// </summary>
	public void HandleSingleTouchMoved (FTouch touch) {
	}

	public void HandleSingleTouchEnded (FTouch touch) {
		HandleSingleTouchCanceled (touch);
		if (Contains (touch)) {
			if (_soundName != null) FSoundManager.PlaySound (_soundName, 1);
			if (SignalRelease != null) SignalRelease (this);
		}
	}

	public void HandleSingleTouchCanceled (FTouch touch) {
		_sprite.element = _upElement;
		_sprite.color = _upColor;
	}

	bool Contains (FTouch touch) {
		Vector2 point = _sprite.GlobalToLocal (touch.position);
		Rect rect = _sprite.localRect;
		return point.x >= rect.xMin && point.x <= rect.xMax && point.y >= rect.yMin && point.y <= rect.yMax;
	}
}

public class FTouchManager {
	protected List<FSingleTouchableInterface> _singleTouchables = new List<FSingleTouchableInterface> ();
	protected FSingleTouchableInterface _theSingleTouchable;

	public void AddSingleTouchTarget (FSingleTouchableInterface touchable) {
		if (!_singleTouchables.Contains (touchable)) _singleTouchables.Add (touchable);
	}

	public void RemoveSingleTouchTarget (FSingleTouchableInterface touchable) {
		_singleTouchables.Remove (touchable);
		if (_theSingleTouchable == touchable) _theSingleTouchable = null;
	}

	// Hands this frame's touches, in stage points, to the targets.
	public virtual void Update () {
		// Only device touches are read here, whereas Futile's touch manager also turns mouse
		// clicks into touches.
		foreach (UnityEngine.Touch deviceTouch in Input.touches) {
			FTouch touch = new FTouch ();
			touch.fingerId = deviceTouch.fingerId;
			touch.position = deviceTouch.position * (1 / Futile.displayScale) - Futile.origin;
			touch.deltaPosition = deviceTouch.deltaPosition * (1 / Futile.displayScale);
			touch.deltaTime = deviceTouch.deltaTime;
			touch.tapCount = deviceTouch.tapCount;
			touch.phase = deviceTouch.phase;

			FSingleTouchableInterface touchable = _theSingleTouchable;
			if (touch.phase == TouchPhase.Began) {
				if (touchable != null) continue;
				foreach (FSingleTouchableInterface candidate in _singleTouchables.OrderByDescending (target => target.touchPriority).ToList ()) {
					if (candidate.HandleSingleTouchBegan (touch)) {
						_theSingleTouchable = candidate;
						break;
					}
				}
			} else if (touchable != null) {
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
					_theSingleTouchable = null;
				}
				if (touch.phase == TouchPhase.Ended) touchable.HandleSingleTouchEnded (touch);
				else if (touch.phase == TouchPhase.Canceled) touchable.HandleSingleTouchCanceled (touch);
				else touchable.HandleSingleTouchMoved (touch);
			}
		}
	}
}
