/*
 * Each tap toggles moveObject between its starting local position and that position offset by
 * moveVector, tweening over duration.
 */
using DG.Tweening;
using UnityEngine;

public class MoveOnTap : MonoBehaviour, ITapable
{
  public Transform moveObject;

  public Vector3 moveVector;

  public float duration;

  /// <summary>
  /// Captured in Start, so both destinations are relative to where the object began, not where it
  /// is when tapped.
  /// </summary>
  Vector3 startPosition;
  bool isFirstPosition = true;

  void Start()
  {
    startPosition = moveObject.localPosition;
  }

  public void Tap()
  {
    if (isFirstPosition)
    {
      moveObject.DOLocalMove(startPosition + moveVector, duration);
      isFirstPosition = false;
    }
    else
    {
      moveObject.DOLocalMove(startPosition, duration);
      isFirstPosition = true;
    }
  }
}
