/*
 * Holds one inspector setting, generateLightmapUV, and has no behaviour.
 */
using UnityEngine;

public class SimpleMeshCombineMaster : MonoBehaviour
{
    public bool generateLightmapUV;
}
