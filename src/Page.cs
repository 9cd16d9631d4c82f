/*
 * Screen container with empty virtual lifecycle hooks that subclasses override as needed.
 */
using UnityEngine;

public class Page : FContainer {
	
	public Page () {
		
	}

	public virtual void Start() {

	}
	public virtual void OnEnter() {

	}
	public virtual void Enabled(bool enabled) {
		
	}
	public virtual void Pause() {

	}
}
