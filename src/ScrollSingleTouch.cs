/*
 * Routes single-touch input for nodes placed inside scroll areas. The enabler looks up the nearest
 * FScrollContainer ancestor when it connects and registers the node with that container's touch
 * manager. If there is no such ancestor, it falls back to Futile.touchManager. FScrollTouchManager
 * stops dispatching touches while scrolling, and cancels the active touch whenever the scrolling
 * state changes.
 */
using UnityEngine;

public class FNodeEnablerForScrollSingleTouch : FNodeEnabler
{
	protected FNode _node;
	protected FTouchManager _touchManager;

	public FNodeEnablerForScrollSingleTouch (FNode node)
	{
		FSingleTouchableInterface touchable = node as FSingleTouchableInterface;
		if (touchable == null) {
			throw new FutileException ("Trying to enable scroll single touch on a node that doesn't implement FSingleTouchableInterface");
		}

		_node = node; 
	}

	public override void Connect ()
	{
		_touchManager = null;
		FScrollContainer scrollContainer = null;

		// The ancestor search runs at Connect time, so the node must already be in its final
		// hierarchy. Moving it under another scroll container needs a reconnect.
		for (FContainer container = _node.container; container != null; container = container.container) {
			scrollContainer = container as FScrollContainer;
			if (scrollContainer != null) {
				_touchManager = scrollContainer.touchManager;
				break;
			}
		}

		if (_touchManager == null) {
			_touchManager = Futile.touchManager;
		}

		_touchManager.AddSingleTouchTarget (_node as FSingleTouchableInterface);
	}

	public override void Disconnect ()
	{
		// Removes the node from whichever manager Connect chose, so a touch registration always
		// pairs with its own manager.
		if (_touchManager != null) {
			_touchManager.RemoveSingleTouchTarget (_node as FSingleTouchableInterface);
		}
	}
}

public class FScrollTouchManager: FTouchManager
{
	protected bool _isScrolling = false;

	public FScrollTouchManager ()
	{
	}

	public override void Update ()
	{
		if (_isScrolling) {
			return;
		}

		base.Update ();
	}

	public virtual bool isScrolling {
		get {
			return _isScrolling;
		}
		set {
			if (value != _isScrolling) {
				_isScrolling = value;
				// Any change of state, on or off, cancels the current touch with a blank FTouch
				// and clears it, so a tap can't complete across a scroll.
				if (_theSingleTouchable != null) {

					_theSingleTouchable.HandleSingleTouchCanceled (new FTouch ());
					_theSingleTouchable = null;
				}
			}
		}
	}
}
