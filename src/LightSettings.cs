/*
 * Asset holding default on and off colors for lights.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "LightSettings", menuName = "Calsaza/LightSettings")]
public class LightSettings : ScriptableObject
{
  public Color defaultOnColor;

  public Color defaultOffColor;
}
