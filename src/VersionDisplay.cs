/*
 * Shows Application.version in this object's TextMeshPro text on Start.
 */
using TMPro;
using UnityEngine;

public class VersionDisplay : MonoBehaviour
{
    void Start()
    {
        GetComponent<TextMeshProUGUI>().text = Application.version;
    }
}
