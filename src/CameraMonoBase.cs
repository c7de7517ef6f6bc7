/*
 * Base for camera helpers: Setup stores the scene settings, holder and camera transform that
 * subclasses read, so it must run before their other methods.
 */
using UnityEngine;

public class CameraMonoBase : MonoBehaviour
{
    protected Transform cameraHolder;
    protected Transform cameraTransform;
    protected SceneSettings settings;

    public virtual void Setup(SceneSettings sceneSettings, Transform cameraHolder, Transform cameraTransform)
    {
        this.settings = sceneSettings;
        this.cameraHolder = cameraHolder;
        this.cameraTransform = cameraTransform;
        Debug.Log($"Setting up {this.GetType()}");
    }
}
