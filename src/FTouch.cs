/*
 * Platform-neutral touch record: finger id, position, change since last update, tap count and
 * phase.
 */
using UnityEngine;

public struct FTouch {
	public int fingerId;
	public Vector2 position;
	public Vector2 deltaPosition;	//delta since last change
	public float deltaTime; 		//amount of time since last change
	public int tapCount;
	public TouchPhase phase;
	
	//note we don't include pressure, size, and other data that only pertains to certain platforms
}
