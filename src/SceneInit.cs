/*
 * Applies the touch-display flag to fingersScript in Awake. In Start it moves itself under a new
 * Managers root and additively loads the menu scene only when it is the only scene loaded, so the
 * menu is not loaded twice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.XR;
using DigitalRubyShared;
using Sirenix.OdinInspector;

public class SceneInit : MonoBehaviour
{
    private Transform managerRoot;

    public SceneSettings sceneSettings;

    public bool touchDebug;

    private Transform cameraHolder;

    [SerializeField, ReadOnly]
    private FingersScript fingersScript;

    private Transform cameraTransform;

    void Awake()
    {
        fingersScript.ShowTouches = touchDebug;
    }

    void Start()
    {
        managerRoot = new GameObject("Managers").transform;
        transform.SetParent(managerRoot);

        LoadManagers();
    }

    private void LoadManagers()
    {
        LoadMainMenu();
    }

    void LoadMainMenu()
    {
        if (SceneManager.sceneCount == 1)
        {
            SceneManager.LoadScene("MenuScene", LoadSceneMode.Additive);
        }
    }
}
