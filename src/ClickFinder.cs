/*
 * On each new first touch, raycasts from the main camera and taps the ITapable found on the hit
 * object or its parent.
 */
using UnityEngine;

public class ClickFinder : MonoBehaviour {
	void Update () {
		if (HasClick ()) {
			ITapable tap = GetTapable ();
			if (tap == null)
				return;
			tap.Tap ();
		}
	}

	bool HasClick ()
	{
		// Only touch counts; the mouse check is not used here.
		return HasClickTouch ();
	}

	bool HasClickMouse ()
	{
		return Input.GetMouseButtonDown (0);
	}

	bool HasClickTouch ()
	{
		return Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Began;
	}

	ITapable GetTapable ()
	{
		Vector3 touchPosition = Input.GetTouch (0).position;
		Ray ray = Camera.main.ScreenPointToRay (touchPosition);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit))
			return hit.transform.GetComponent<ITapable>() ?? (hit.transform.parent != null ? hit.transform.parent.GetComponent<ITapable>() : null);
		return null;
	}

}
