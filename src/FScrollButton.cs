/*
 * A button inside a scroll list: it takes its touches through the nearest FScrollContainer's touch
 * manager instead of Futile's, so a drag over it scrolls the list rather than pressing it.
 */
using UnityEngine;

public class FScrollButton : FButton {

	public FScrollButton(string upElementName, string downElementName, string overElementName, string soundName) : base(upElementName, downElementName, overElementName, soundName) {
		RemoveEnabler(_touchEnabler);
		_touchEnabler = new FNodeEnablerForScrollSingleTouch(this);
		AddEnabler(_touchEnabler);
	}
}
