/*
 * Declares a component with no fields or methods of its own.
 */
using UnityEngine;

namespace Brarilia {
    public class AssetInfo : MonoBehaviour {
    }
}
