/*
 * A tap disables this object's BoxCollider and moves the main orthographic camera to a fixed size
 * and position.
 */
using UnityEngine;

public class TapToZoom : MonoBehaviour, ITapable
{
  public void Tap()
  {
    GetComponent<BoxCollider>().enabled = false;
    Zoom();
  }

  void Zoom()
  {
    Camera.main.orthographicSize = 2f;
    Camera.main.transform.position = new Vector3(-17.2f, 12.7f, -16.5f);
  }
}
