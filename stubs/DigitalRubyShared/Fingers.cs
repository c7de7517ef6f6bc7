// Small working replacement for the Fingers gesture library (DigitalRubyShared): FingersScript reads
// the engine's touches each frame and hands them to its tap, swipe, pan and scale recognisers, which
// decide their state from the touches alone. Own code, written from the game's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DigitalRubyShared
{
    public enum GestureRecognizerState { Possible, Began, Executing, Ended, Failed }

    public enum SwipeGestureRecognizerDirection { Left, Right, Up, Down, Any }

    // One finger as the gestures see it in a frame (pixels; times on the FingersScript clock).
    internal sealed class GestureTouch
    {
        public int Id;
        public float X, Y, PrevX, PrevY, StartX, StartY, StartTime;
        public bool IsNew, Lifted, Canceled;
    }

    public class FingersScript : MonoBehaviour
    {
        public static FingersScript Instance { get; private set; }

        public bool ShowTouches { get; set; }   // a flag only: nothing is drawn

        private readonly List<GestureRecognizer> gestures = new List<GestureRecognizer>();
        private readonly List<GestureTouch> touches = new List<GestureTouch>();
        private float clock;

        static FingersScript()
        {
            EngineHost.Resetting += () => Instance = null;
        }

        private void Awake()
        {
            Instance = this;
        }

        public void AddGesture(GestureRecognizer gesture)
        {
            if (gesture != null && !gestures.Contains(gesture))
            {
                gesture.Peers = gestures;
                gestures.Add(gesture);
            }
        }

        private void Update()
        {
            clock += Time.deltaTime;
            // Fingers lifted last frame are gone; the rest start the frame where they were.
            touches.RemoveAll(t => t.Lifted);
            // A finger missing from Input (no end reported) counts as lifted where it was.
            touches.ForEach(t => { t.PrevX = t.X; t.PrevY = t.Y; t.IsNew = false; t.Lifted = true; });
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                bool up = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
                GestureTouch known = touches.Find(t => t.Id == touch.fingerId);
                if (known != null)
                {
                    known.X = touch.position.x;
                    known.Y = touch.position.y;
                    known.Lifted = up;
                    known.Canceled = touch.phase == TouchPhase.Canceled;
                }
                else if (!up)
                {
                    // An end for a finger never seen down (or already lifted) is ignored.
                    float x = touch.position.x, y = touch.position.y;
                    touches.Add(new GestureTouch { Id = touch.fingerId, X = x, Y = y, PrevX = x, PrevY = y,
                        StartX = x, StartY = y, StartTime = clock, IsNew = true });
                }
            }
            foreach (GestureRecognizer gesture in gestures.ToArray())
            {
                gesture.Process(touches, clock);
            }
        }
    }

    public abstract class GestureRecognizer
    {
        private readonly HashSet<GestureRecognizer> partners = new HashSet<GestureRecognizer>();
        private GestureTouch single;
        internal List<GestureRecognizer> Peers;

        public event Action<GestureRecognizer> StateUpdated;

        public GestureRecognizerState State { get; private set; }
        public float FocusX { get; protected set; }
        public float FocusY { get; protected set; }
        public float StartFocusX { get; protected set; }
        public float StartFocusY { get; protected set; }
        public float VelocityX { get; protected set; }
        public float VelocityY { get; protected set; }

        // Lets the two execute at once (both ways round).
        public void AllowSimultaneousExecution(GestureRecognizer other)
        {
            if (other != null && other != this)
            {
                partners.Add(other);
                other.partners.Add(this);
            }
        }

        internal void Process(List<GestureTouch> touches, float now)
        {
            // Back to Possible once every finger it saw is up.
            if (Done && touches.TrueForAll(t => t.IsNew))
            {
                single = null;
                Reset();
                SetState(GestureRecognizerState.Possible);
            }
            if (!Done)
            {
                Track(touches, now);
            }
        }

        internal abstract void Track(List<GestureTouch> touches, float now);

        protected virtual void Reset() { }

        private bool Done => State == GestureRecognizerState.Ended || State == GestureRecognizerState.Failed;

        protected bool Running => State == GestureRecognizerState.Began || State == GestureRecognizerState.Executing;

        protected static float Dpi => Screen.dpi > 0f ? Screen.dpi : 160f;

        protected void SetState(GestureRecognizerState state)
        {
            State = state;
            StateUpdated?.Invoke(this);
        }

        // No other gesture is executing unless paired with this one.
        protected bool CanBegin()
        {
            return Peers == null || Peers.TrueForAll(g => g == this || partners.Contains(g) || !g.Running);
        }

        protected void MoveFocus(float x, float y)
        {
            float dt = Time.deltaTime;
            VelocityX = dt > 0f ? (x - FocusX) / dt : 0f;
            VelocityY = dt > 0f ? (y - FocusY) / dt : 0f;
            FocusX = x;
            FocusY = y;
        }

        protected void StartFocus(float x, float y)
        {
            StartFocusX = FocusX = x;
            StartFocusY = FocusY = y;
        }

        protected static float Length(float dx, float dy) => (float)Math.Sqrt(dx * dx + dy * dy);

        // The one finger a one-finger gesture follows (focus moved to it); a second finger fails it.
        internal GestureTouch TrackSingle(List<GestureTouch> touches)
        {
            if (touches.Count > 1)
            {
                SetState(GestureRecognizerState.Failed);
                return null;
            }
            if (single == null && touches.Count == 1 && touches[0].IsNew)
            {
                single = touches[0];
                StartFocus(single.X, single.Y);
            }
            if (single != null)
            {
                MoveFocus(single.X, single.Y);
            }
            return single;
        }
    }

    public class TapGestureRecognizer : GestureRecognizer
    {
        private const float SlopUnits = 0.06f, MaxSeconds = 0.5f;   // how far (inches) and long it may last

        internal override void Track(List<GestureTouch> touches, float now)
        {
            GestureTouch t = TrackSingle(touches);
            if (t != null && (t.Canceled || now - t.StartTime > MaxSeconds
                || Length(t.X - t.StartX, t.Y - t.StartY) > SlopUnits * Dpi))
            {
                SetState(GestureRecognizerState.Failed);
            }
            else if (t != null && t.Lifted)
            {
                SetState(CanBegin() ? GestureRecognizerState.Ended : GestureRecognizerState.Failed);
            }
        }
    }

    public class SwipeGestureRecognizer : GestureRecognizer
    {
        public SwipeGestureRecognizerDirection Direction { get; set; } = SwipeGestureRecognizerDirection.Any;
        public float MinimumDistanceUnits { get; set; } = 0.35f;

        internal override void Track(List<GestureTouch> touches, float now)
        {
            GestureTouch t = TrackSingle(touches);
            if (t == null || !t.Lifted)
            {
                return;
            }
            float dx = t.X - t.StartX, dy = t.Y - t.StartY;
            float seconds = Math.Max(now - t.StartTime, 0.0001f);
            VelocityX = dx / seconds;
            VelocityY = dy / seconds;
            bool ok = !t.Canceled && Length(dx, dy) >= MinimumDistanceUnits * Dpi && InDirection(dx, dy) && CanBegin();
            SetState(ok ? GestureRecognizerState.Ended : GestureRecognizerState.Failed);
        }

        // Mostly along the direction: the main axis at least twice the other.
        private bool InDirection(float dx, float dy)
        {
            float ax = Math.Abs(dx), ay = Math.Abs(dy);
            switch (Direction)
            {
                case SwipeGestureRecognizerDirection.Left: return dx < 0f && ax >= 2f * ay;
                case SwipeGestureRecognizerDirection.Right: return dx > 0f && ax >= 2f * ay;
                case SwipeGestureRecognizerDirection.Up: return dy > 0f && ay >= 2f * ax;
                case SwipeGestureRecognizerDirection.Down: return dy < 0f && ay >= 2f * ax;
                default: return true;
            }
        }
    }

    public class PanGestureRecognizer : GestureRecognizer
    {
        private const float ThresholdUnits = 0.1f;   // inches the focus moves before the pan begins
        private int trackedCount;

        public int MinimumNumberOfTouchesToTrack { get; set; } = 1;
        public float DeltaX { get; private set; }
        public float DeltaY { get; private set; }

        protected override void Reset()
        {
            trackedCount = 0;
            DeltaX = DeltaY = 0f;
        }

        internal override void Track(List<GestureTouch> touches, float now)
        {
            List<GestureTouch> down = touches.FindAll(t => !t.Lifted);
            if (down.Count < Math.Max(1, MinimumNumberOfTouchesToTrack))
            {
                Reset();
                if (Running)
                {
                    SetState(GestureRecognizerState.Ended);
                }
                return;
            }
            float x = down.Average(t => t.X), y = down.Average(t => t.Y);
            if (down.Count != trackedCount || down.Exists(t => t.IsNew))
            {
                // A new set of fingers: measure from here.
                trackedCount = down.Count;
                StartFocus(x, y);
                return;
            }
            // Before it begins the move counts from the start, so the first update carries all of it.
            float dx = x - (Running ? FocusX : StartFocusX), dy = y - (Running ? FocusY : StartFocusY);
            MoveFocus(x, y);
            if ((dx == 0f && dy == 0f) || (!Running && (Length(dx, dy) < ThresholdUnits * Dpi || !CanBegin())))
            {
                return;
            }
            DeltaX = dx;
            DeltaY = dy;
            if (!Running)
            {
                SetState(GestureRecognizerState.Began);
            }
            SetState(GestureRecognizerState.Executing);
        }
    }

    public class ScaleGestureRecognizer : GestureRecognizer
    {
        private bool paired;
        private float lastSpacing;

        public float ThresholdUnits { get; set; } = 0.15f;
        public float ScaleMultiplier { get; private set; } = 1f;

        protected override void Reset()
        {
            paired = false;
            ScaleMultiplier = 1f;
        }

        internal override void Track(List<GestureTouch> touches, float now)
        {
            List<GestureTouch> down = touches.FindAll(t => !t.Lifted);
            bool two = down.Count == 2, newPair = two && (!paired || down.Exists(t => t.IsNew));
            float spacing = two ? Length(down[0].X - down[1].X, down[0].Y - down[1].Y) : 0f;
            float x = two ? (down[0].X + down[1].X) / 2f : 0f, y = two ? (down[0].Y + down[1].Y) / 2f : 0f;
            if (!two || newPair)
            {
                // Not the pair followed so far: a running pinch ends, a new pair is measured from here.
                Reset();
                if (Running)
                {
                    SetState(GestureRecognizerState.Ended);
                }
                else if (newPair)
                {
                    paired = true;
                    lastSpacing = spacing;
                    StartFocus(x, y);
                }
                return;
            }
            MoveFocus(x, y);
            if (spacing <= 0f || lastSpacing <= 0f || spacing == lastSpacing)
            {
                return;
            }
            // Before it begins lastSpacing is the start spacing, so the first update carries the whole change.
            ScaleMultiplier = spacing / lastSpacing;
            if (!Running)
            {
                if (Math.Abs(spacing - lastSpacing) < ThresholdUnits * Dpi || !CanBegin())
                {
                    return;
                }
                SetState(GestureRecognizerState.Began);
            }
            lastSpacing = spacing;
            SetState(GestureRecognizerState.Executing);
        }
    }
}
