/*
 * Sets SwipeUp or SwipeDown only in the frame the mouse is released, when the move since the press
 * is longer than minSwipeDistance and more vertical than horizontal.
 */
using UnityEngine;

public class SwipeControll : MonoBehaviour
{
	public bool SwipeUp;
	public bool SwipeDown;
	public float minSwipeDistance = 50.0f;
	private Vector3 mStartPos;

	void Update()
	{
		SwipeUp = false;
		SwipeDown = false;
		if (Input.GetMouseButtonDown (0)) {
			mStartPos = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp (0)) {
			float dx = Input.mousePosition.x - mStartPos.x;
			float dy = Input.mousePosition.y - mStartPos.y;
			if (Mathf.Abs (dy) > Mathf.Abs (dx) && Mathf.Abs (dy) > minSwipeDistance) {
				SwipeUp = dy > 0;
				SwipeDown = dy < 0;
			}
		}
	}
}
