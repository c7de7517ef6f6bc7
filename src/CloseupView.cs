/*
 * Tappable spot that asks the room view manager for a closeup and supplies the camera pose and
 * object toggles used while zoomed.
 */
using UnityEngine;

public class CloseupView : MonoBehaviour, ITapable
{
    public Camera closeupCameraLeft;
    public Camera closeupCameraRight;
    public Direction direction;
    public GameObject[] EnableOnCloseup;
    public GameObject[] DisableOnCloseup;

    public void OnZoomOut() {
        this.GetComponent<Collider>().enabled = true;
        SetObjects(false);
    }

    public void OnZoomIn() {
        // The collider is off while zoomed in, so this view cannot be hit by a tap until zoom-out.
        this.GetComponent<Collider>().enabled = false;
        SetObjects(true);
    }

    public Camera GetCamera(int orientation, bool isOtherCamera = false) {
        // Parity of orientation plus direction picks the side: orientation 1 with direction value
        // 1 gives 2, even, so left; orientation 2 gives right. The other-camera flag swaps the
        // choice.
        var isLeft = (orientation + (int)direction) % 2 == 0;
        if (isOtherCamera) {
            return isLeft ? closeupCameraRight : closeupCameraLeft;
        }

        return isLeft ? closeupCameraLeft : closeupCameraRight;
    }

    public void SetObjects(bool isCloseup) {
        if (this.EnableOnCloseup != null) {
            foreach (var obj in this.EnableOnCloseup) {
                obj.SetActive(isCloseup);
            }
        }

        if (this.DisableOnCloseup != null) {
            foreach (var obj in this.DisableOnCloseup) {
                obj.SetActive(!isCloseup);
            }
        }
    }

    public void Tap()
    {
        RoomViewManager.Instance.CloseUpView(this);
    }
}
