/*
 * Rotates the room around Y while a touch drags horizontally, and otherwise turns it to the
 * nearest multiple of 90 degrees. Update clears isRotating each frame, then touch input may set it
 * together with delta.
 */
using UnityEngine;

public class RoomRotation : MonoBehaviour
{
  private int curRotIndex;

  private float delta;
  private float lastMousePos;
  private bool isRotating;

  private float rotAngle = 90;

  private void Update()
  {
    isRotating = false;

    RotateTouch();

    if (isRotating)
    {
      Rotate(delta);
    }
    else
    {
      if (snapDir() != 0)
        RotateSnap();
    }
  }

  private void RotateTouch()
  {
    if (Input.touchCount == 0)
      return;

    Touch touch = Input.GetTouch(0);
    delta = -touch.deltaPosition.x;

    // Moves of 0.01 pixels or less count as no drag, so snapping resumes.
    if (Mathf.Abs(delta) > 0.01f)
    {
      isRotating = true;
    }
  }

  private void RotateMouse()
  {
    float mousePos = Input.mousePosition.x;

    if (Input.GetMouseButton(0))
    {
      delta = lastMousePos - mousePos;
      isRotating = true;
    }

    lastMousePos = mousePos;
  }

  private void RotateSnap()
  {
    int dir = snapDir();
    float snapSpeed = 50f;
    transform.Rotate(0, dir * snapSpeed * Time.deltaTime, 0);
  }

  // 0: done, -1: left, 1: right
  private int snapDir()
  {
    float y = transform.rotation.eulerAngles.y;

    float mod = y % rotAngle;
    // Less than 1.5 degrees past a multiple of 90 counts as aligned.
    if (mod < 1.5f)
      return 0;

    // Past 45 degrees into a sector it turns forward, otherwise back. For example, y 100 gives mod
    // 10, so it turns back toward 90.
    return mod > 45 ? 1 : -1;
  }

  private void Rotate(float delta)
  {
    // Turns a quarter degree per pixel moved; for example, a 40-pixel drag to the left gives delta
    // 40 and turns 10 degrees.
    transform.Rotate(0, this.delta / 4, 0);
  }
}
