/*
 * Pans the camera toward a target position kept within a box around its starting local position,
 * and can tween it back to the start with DOTween.
 */
using UnityEngine;
using DG.Tweening;

public class CameraMove : MonoBehaviour {

	public float maxDistance;
	public float speedCoeff;
	public float moveSpeed;

	Vector3 startPosition;
	Vector3 distLimitMin, distLimitMax;

	public static CameraMove Instance;
	Vector3 targetPosition;

	void Start ()
	{
		startPosition = transform.localPosition;
		targetPosition = startPosition;
		// The limits form a cube of half-width maxDistance around the start.
		distLimitMin = targetPosition - maxDistance * Vector3.one;
		distLimitMax = targetPosition + maxDistance * Vector3.one;
		Instance = this;
	}

	public Tweener MoveToStart(float cameraMoveTime)
	{
		// Resetting the target stops the next MoveCamera from easing back to the old spot.
		targetPosition = startPosition;
		return transform.DOLocalMove (startPosition, cameraMoveTime);
	}

	public void MoveCamera (Vector3 delta)
	{
		Vector3 deltaCoeff = delta * speedCoeff;
		targetPosition = new Vector3 (
			Mathf.Clamp (targetPosition.x + deltaCoeff.x, distLimitMin.x, distLimitMax.x),
			Mathf.Clamp (targetPosition.y + deltaCoeff.y, distLimitMin.y, distLimitMax.y),
			Mathf.Clamp (targetPosition.z - deltaCoeff.x, distLimitMin.z, distLimitMax.z)
		);
		
		// Covers only a fraction of the gap per call, so the camera catches up only while this
		// keeps being called.
		transform.localPosition = Vector3.Lerp (transform.localPosition, targetPosition, Time.deltaTime * moveSpeed);
	}
}
