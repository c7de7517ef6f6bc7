/*
 * Registers tap, left and right swipe, two-finger pan and pinch recognizers with FingersScript and
 * forwards each recognized gesture to RoomViewManager, or for taps to the tapped object. Swipes
 * and taps act when the gesture ends, while pan and scale act on every executing update.
 */
using DigitalRubyShared;
using UnityEngine;

public class TouchProcessor : MonoBehaviour
{
    public SceneSettings settings;
    private PanGestureRecognizer panGesture;
    private SwipeGestureRecognizer swipeGestureL;
    private SwipeGestureRecognizer swipeGestureR;
    private ScaleGestureRecognizer scaleGesture;

    void Start()
    {
        CreateTapGesture();
        CreateRotateGesture();
        // Pan must be created before scale, because the scale recognizer is allowed to run
        // alongside the pan recognizer stored here.
        CreatePanGesture();
        CreateScaleGesture();
    }

    private void CreateRotateGesture() {
        swipeGestureL = new SwipeGestureRecognizer();
        swipeGestureL.Direction = SwipeGestureRecognizerDirection.Left;
        swipeGestureL.StateUpdated += SwipeLeftGestureCallback;
        // Both swipes need at least settings.swipeLength units of travel before they count.
        swipeGestureL.MinimumDistanceUnits = settings.swipeLength;

        FingersScript.Instance.AddGesture(swipeGestureL);

        swipeGestureR = new SwipeGestureRecognizer();
        swipeGestureR.Direction = SwipeGestureRecognizerDirection.Right;
        swipeGestureR.StateUpdated += SwipeRightGestureCallback;
        swipeGestureR.MinimumDistanceUnits = settings.swipeLength;

        FingersScript.Instance.AddGesture(swipeGestureR);
    }

    private void SwipeRightGestureCallback(GestureRecognizer gesture)
    {
        // A right swipe rotates with true, a left swipe with false.
        if (gesture.State == GestureRecognizerState.Ended) {

            Debug.LogFormat("Swiped from {0},{1} to {2},{3}; velocity: {4}, {5}",
                gesture.StartFocusX,
                gesture.StartFocusY,
                gesture.FocusX,
                gesture.FocusY,
                gesture.VelocityX,
                gesture.VelocityY);
            RoomViewManager.Instance.Rotate(true);
        }
    }

    private void SwipeLeftGestureCallback(GestureRecognizer gesture)
    {
        if (gesture.State == GestureRecognizerState.Ended) {

            Debug.LogFormat("Swiped from {0},{1} to {2},{3}; velocity: {4}, {5}",
                gesture.StartFocusX,
                gesture.StartFocusY,
                gesture.FocusX,
                gesture.FocusY,
                gesture.VelocityX,
                gesture.VelocityY);
            RoomViewManager.Instance.Rotate(false);
        }
    }

    private void CreateScaleGesture()
    {
        scaleGesture = new ScaleGestureRecognizer();
        scaleGesture.StateUpdated += ScaleGestureCallback;
        // Scaling starts only after the fingers have moved 0.1 units.
        scaleGesture.ThresholdUnits = 0.1f;
        scaleGesture.AllowSimultaneousExecution(panGesture);

        FingersScript.Instance.AddGesture(scaleGesture);
    }

    private void ScaleGestureCallback(GestureRecognizer gesture)
    {
        if (gesture.State == GestureRecognizerState.Executing)
        {
            // Inverted so that spreading fingers, for example a multiplier of 1.25, passes 0.8 to
            // the zoom.
            RoomViewManager.Instance.Zoom(1 / scaleGesture.ScaleMultiplier);
        }
    }

    private void CreatePanGesture()
    {
        panGesture = new PanGestureRecognizer();
        // Two touches are required, so a single finger never pans.
        panGesture.MinimumNumberOfTouchesToTrack = 2;
        panGesture.StateUpdated += PanGestureCallback;

        FingersScript.Instance.AddGesture(panGesture);
    }

    private void PanGestureCallback(GestureRecognizer gesture)
    {
        if (gesture.State == GestureRecognizerState.Executing)
        {
            var pan_gesture = gesture as PanGestureRecognizer;
            // Both deltas are negated before the pan, so the view moves against the finger
            // direction.
            var panDelta = new Vector3(-pan_gesture.DeltaX, -pan_gesture.DeltaY);
            RoomViewManager.Instance.Pan(panDelta);
        }
    }

    private void CreateTapGesture()
    {
        var tapGesture = new TapGestureRecognizer();
        tapGesture.StateUpdated += TapGestureCallback;
        FingersScript.Instance.AddGesture(tapGesture);
    }

    private void TapGestureCallback(GestureRecognizer gesture) {
        if (gesture.State == GestureRecognizerState.Ended) {
            Debug.LogFormat("Tapped at {0}, {1}", gesture.FocusX, gesture.FocusY);
            // The ray starts at the main camera and passes through the tap's screen point.
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(gesture.FocusX, gesture.FocusY));
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                // Looks for ITapable on the hit object, then on its direct parent; if neither has
                // one, nothing happens.
                var tapable = hit.transform.GetComponent<ITapable>() ?? (hit.transform.parent != null ? hit.transform.parent.GetComponent<ITapable>() : null);
                tapable?.Tap();
            }
        }
    }
}
