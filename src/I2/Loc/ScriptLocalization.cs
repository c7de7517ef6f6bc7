/*
 * Exposes two translation terms as static properties, each looked up through LocalizationManager
 * on every read.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace I2.Loc {
    public static class ScriptLocalization {
        public static string Nope {
            get {
                return LocalizationManager.GetTranslation("Nope");
            }
        }

        public static string DoorIsClosed {
            get {
                return LocalizationManager.GetTranslation("DoorIsClosed");
            }
        }
    }
}
