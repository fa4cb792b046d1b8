/*
 * Presses at (100, 100), then releases one frame later at an offset. A move of 200 up or down is a
 * swipe, 30 is too short, and (300, 200) is mostly horizontal. The flags clear on the next frame.
 */
using UnityEngine;
using Xunit;

public class SwipeControllTests
{
	[Theory]
	[InlineData(0, 200, true, false)]
	[InlineData(0, -200, false, true)]
	[InlineData(0, 30, false, false)]
	[InlineData(300, 200, false, false)]
	public void OnlyALongMostlyVerticalMoveIsASwipe(float dx, float dy, bool up, bool down)
	{
		var swipe = new GameObject("Runner").AddComponent<SwipeControll>();
		Input.mousePosition = new Vector3(100, 100, 0);
		Input.mousePressed = true;
		Engine.Frame();
		Input.mousePosition += new Vector3(dx, dy, 0);
		Input.mouseReleased = true;
		Engine.Frame();
		Assert.Equal((up, down), (swipe.SwipeUp, swipe.SwipeDown));
		Engine.Frame();
		Assert.False(swipe.SwipeUp || swipe.SwipeDown);
	}
}
