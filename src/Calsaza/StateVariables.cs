/*
 * State variables that set one property of a scene object when a state is switched to. Align
 * receives a duration: the transform variants tween over it when it is zero or more and jump
 * straight to the value when it is negative, while the sprite, image, color, material, active and
 * collider variants set their value at once whatever it is.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sirenix.OdinInspector;

namespace Calsaza
{
    public class RotationAxisState : AbstractStateVariable
    {
        public Transform target;
        [EnumToggleButtonsAttribute]
        public AxisMove axis; 
        /// <summary>
        /// The ShowIf members hide the value fields of axes that are not flagged.
        /// </summary>
        [ShowIf("showRotX")]
        public float rotX;
        [ShowIf("showRotY")]
        public float rotY; 
        [ShowIf("showRotZ")]
        public float rotZ;

        private bool showRotX { get { return HasFlag(axis, AxisMove.X); } }
        private bool showRotY { get { return HasFlag(axis, AxisMove.Y); } }
        private bool showRotZ { get { return HasFlag(axis, AxisMove.Z); } }

        /// <summary>
        /// True when every bit of b is set in a, e.g. axis X|Z with b Z.
        /// </summary>
        private bool HasFlag(AxisMove a, AxisMove b)
        {
            return (a & b) == b;
        }


        protected override void Align(float duration)
        {
            // Starts from the current local angles so unflagged axes keep their value; e.g. angles
            // (10, 20, 30), axis X|Z, rotX 90 and rotZ 0 give (90, 20, 0).
            Vector3 rot = target.localEulerAngles;
            rot.x = HasFlag(axis, AxisMove.X) ? rotX : rot.x;
            rot.y = HasFlag(axis, AxisMove.Y) ? rotY : rot.y;
            rot.z = HasFlag(axis, AxisMove.Z) ? rotZ : rot.z;


            if (duration >= 0f)
            {
                // With no axis flagged no tween is made.
                if (HasFlag(axis, AxisMove.X) || HasFlag(axis, AxisMove.Y) || HasFlag(axis, AxisMove.Z))
                    target.DOLocalRotate(rot, duration);
            }
            else
            {
                // A negative duration snaps the angles without a tween.
                target.localEulerAngles = rot;
            }
        }    
    }

    public class PositionAxisState : AbstractStateVariable
    {
        public Transform target;
        [EnumToggleButtonsAttribute]
        public AxisMove axis;
        [ShowIf("showPosX")]
        public float posX;
        [ShowIf("showPosY")]
        public float posY;
        [ShowIf("showPosZ")]
        public float posZ;

        private bool showPosX { get { return HasFlag(axis, AxisMove.X); } }
        private bool showPosY { get { return HasFlag(axis, AxisMove.Y); } }
        private bool showPosZ { get { return HasFlag(axis, AxisMove.Z); } }

        private bool HasFlag(AxisMove a, AxisMove b)
        {
            return (a & b) == b;
        }

        protected override void Align(float duration)
        {
            if (duration >= 0f)
            {
                // Each flagged axis gets its own tween, so unflagged coordinates are not touched.
                if (HasFlag(axis, AxisMove.X))
                    target.DOLocalMoveX(posX, duration);
                if (HasFlag(axis, AxisMove.Y))
                    target.DOLocalMoveY(posY, duration);
                if (HasFlag(axis, AxisMove.Z))
                    target.DOLocalMoveZ(posZ, duration);
            }
            else
            {
                // Same axis selection as the tweens, applied at once.
                Vector3 pos = target.localPosition;
                pos.x = HasFlag(axis, AxisMove.X) ? posX : pos.x;
                pos.y = HasFlag(axis, AxisMove.Y) ? posY : pos.y;
                pos.z = HasFlag(axis, AxisMove.Z) ? posZ : pos.z;
                target.localPosition = pos;
            }
        }
    }

    public class RotationStateVariable : AbstractStateVariable
    {
        public Transform target;
        /// <summary>
        /// Local Euler angles, in degrees, that the target ends at.
        /// </summary>
        public Vector3 rotation;


        protected override void Align(float duration)
        {
            if (duration >= 0f)
            {
                // Tweens to the full Euler rotation on all three axes.
                target.DOLocalRotate(rotation, duration);
            }
            else
            {
                target.localEulerAngles = rotation;
            }
        }
    }

    public class ImageState : AbstractStateVariable
    {
        public Image target;
        public Sprite sprite;

        protected override void Align(float duration)
        {
            target.sprite = sprite;
        }
    }

    public class SpriteState : AbstractStateVariable
    {
        public SpriteRenderer target;
        public Sprite sprite;

        protected override void Align(float duration)
        {
            target.sprite = sprite;
        }
    }

    public class SpriteColorState : AbstractStateVariable
    {
        public SpriteRenderer target;
        public Color color;

        protected override void Align(float duration)
        {
            target.color = color;
        }
    }

    public class ImageColorState : AbstractStateVariable
    {
        public Image target;
        public Color color;

        protected override void Align(float duration)
        {
            target.color = color;
        }
    }

    public class MaterialState : AbstractStateVariable
    {
        public MeshRenderer target;
        public Material material;

        protected override void Align(float duration)
        {
            // Sets the shared material, so the renderer uses the given asset directly rather than
            // a per-renderer copy.
            target.sharedMaterial = material;
        }
    }

    public class GameObjectEnableStateVariable : AbstractStateVariable
    {
        public GameObject target;
        public bool isEnable;

        protected override void Align(float duration)
        {
            // Ignores the duration; the object becomes active or inactive at once.
            target.SetActive(isEnable);
        }
    }

    public class ColliderEnableStateVariable : AbstractStateVariable
    {
        public Collider target;
        public bool isEnable;

        protected override void Align(float duration)
        {
            target.enabled = isEnable;
        }
    }
}
