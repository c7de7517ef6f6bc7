/*
 * Hides its GameObject from the hierarchy and inspector and locks editing, in the editor too.
 */
using UnityEngine;

namespace Brarilia {
    [ExecuteInEditMode]
    public class HideGameObject : MonoBehaviour {
        void Awake() {
            base.gameObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector | HideFlags.NotEditable;
        }

        /// <summary>
        /// Reapplies the flags on each enable, not only on Awake.
        /// </summary>
        void OnEnable() {
            base.gameObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector | HideFlags.NotEditable;
        }
    }
}
