/*
 * Contracts for layers updated with a draw depth, objects taking one touch through its phases with
 * a priority, and objects taking all touches together.
 */
using UnityEngine;

public interface FRenderableLayerInterface
{
	void Update(int depth);
}

public interface FSingleTouchableInterface
{
	bool HandleSingleTouchBegan(FTouch touch);
	void HandleSingleTouchMoved(FTouch touch);
	void HandleSingleTouchEnded(FTouch touch);
	void HandleSingleTouchCanceled(FTouch touch);

	int touchPriority { get; }
}

public interface FMultiTouchableInterface
{
	void HandleMultiTouch(FTouch[] touches);
}
