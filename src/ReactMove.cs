/*
 * When the tap number equals tapIndex, moves or rotates moveObject (this object when unset) by
 * moveVector from the local pose captured in Start; if reversable, the next tap number takes it
 * back to that pose. Targets are absolute, so repeating a tap does not add the offset again.
 */
using UnityEngine;
using DG.Tweening;



public class ReactMove : MonoBehaviour, IReaction
    {
    public int tapIndex;
    public bool isReversable;
    public bool isRotation;
    public Transform moveObject;
    public Vector3 moveVector;
    public float duration;

    private Vector3 startPosition;
    private Vector3 startRotation;
    // Start is called before the first frame update
    void Start()
    {
        if (moveObject == null)
        {
            moveObject = transform;
        }
        startPosition = moveObject.localPosition;
        // Rotation is kept as Euler angles, so moveVector is added per axis, in degrees.
        startRotation = moveObject.localRotation.eulerAngles;
    }

        public void React(int tap)
        {
            if (tap == tapIndex)
            {
            if (isRotation)
            {
                moveObject.DOLocalRotate(startRotation + moveVector, duration, RotateMode.Fast);
            }
            else
            {
                moveObject.DOLocalMove(startPosition + moveVector, duration);
            }
        }
            else if (isReversable)
            {
            if (tap == tapIndex + 1)
            {
                if (isRotation)
                {
                    moveObject.DOLocalRotate(startRotation, duration, RotateMode.Fast);
                }
                else
                {
                    moveObject.DOLocalMove(startPosition, duration);
                }
            }
            }
        }

        public int GetMaxTapIndex()
        {
            // Example: tapIndex 2 and reversable gives 3, the tap that returns it.
            return isReversable ? tapIndex + 1 : tapIndex;
        }

        public bool IsBlockingNextTap()
        {
        return false;
        }
    }
