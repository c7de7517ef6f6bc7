/*
 * Holds one room's zoom override, ambient light colors and four walls indexed by view direction.
 * Setup must run before SetColor or any wall call, because it supplies the scene settings and
 * default colors they read. SetCurRotation lowers two walls and raises and hides the other two,
 * keeping one tween slot per wall so a newer move replaces an older one.
 */
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;
using Calsaza;

public class Room : MonoBehaviour
{
    public bool useCustomZoom;
    [ShowIf("useCustomZoom", true)]
    public float orthoSize;

    [ShowIf("useCustomZoom", true)]
    public Vector2 orthoLimits;

    public bool customLightOnState;
    [ShowIf("customLightOnState", true)]
    public Color stateOnLight;

    public bool customLightOffState;
    [ShowIf("customLightOffState", true)]
    public Color stateOffLight;

    public GameObject[] Walls;

    private SceneSettings settings;

    public Vector3 Position => transform.position;

    public State lightState = State.On;
    private Color defaultOnColor;
    private Color defaultOffColor;

    #region RoomLightActions
    /// <summary>
    /// Picks the custom color for the current light state when its flag is set, otherwise the
    /// default from Setup, and writes it to the scene-wide ambient light, so the last room to call
    /// this wins.
    /// </summary>
    public void SetColor()
    {
        Color curColor = Color.red;

        if (lightState == State.On)
        {
            if (customLightOnState)
                curColor = stateOnLight;
            else
                curColor = defaultOnColor;
        }
        else
        {
            if (customLightOffState)
                curColor = stateOffLight;
            else
                curColor = defaultOffColor;
        }

        RenderSettings.ambientLight = curColor;
    }

	public void SetLightOnState()
	{
		lightState = State.On;
		SetColor();
	}

	public void SetLightOffState()
	{
		lightState = State.Off;
		SetColor();
	}
    #endregion

    public bool isPermittedRotation(int curRotation)
    {
        return true;
    }

    public void SetCurRotation(int rotation)
    {
        // Example: rotation 5 lowers walls 1 and 2 and raises walls 3 and 0.
        EnableWall(rotation % 4);
        EnableWall((1 + rotation) % 4);
        DisableWall((2 + rotation) % 4);
        DisableWall((3 + rotation) % 4);
    }

    private Tweener[] activeTweeners = new Tweener[4];
    private void EnableWall(int wallIndex)
    {
        Transform wallTrans = Walls[wallIndex].transform;
        bool initActive = wallTrans.gameObject.activeSelf;
        wallTrans.gameObject.SetActive(true);

        Vector3 pos = wallTrans.localPosition;

        // A hidden wall starts at wallUpY so it drops into place; a visible one continues from its
        // current height.
        if (!initActive)
        {
            pos.y = settings.wallUpY;
            wallTrans.localPosition = pos;
        }

        // Kill the running tween first so two tweens never drive the same wall at once.
        if (activeTweeners[wallIndex] != null && activeTweeners[wallIndex].active)
        {
            activeTweeners[wallIndex].Kill();
        }
        Debug.Log(settings);
        activeTweeners[wallIndex] = wallTrans.DOLocalMoveY(settings.wallDownY, settings.wallMoveTime);
    }

    private void DisableWall(int wallIndex)
    {
        Transform wallTrans = Walls[wallIndex].transform;
        Vector3 pos = wallTrans.localPosition;
        // Snaps to the lowered height before rising, so the raise starts from the floor position.
        pos.y = settings.wallDownY;
        wallTrans.localPosition = pos;
        
        if (activeTweeners[wallIndex] != null && activeTweeners[wallIndex].active)
        {
            activeTweeners[wallIndex].Kill();
        }

        activeTweeners[wallIndex] = wallTrans.DOLocalMoveY(settings.wallUpY, settings.wallMoveTime);
        // Deactivation runs only if this tween finishes; if a later EnableWall kills it, the wall
        // stays visible.
        activeTweeners[wallIndex].onComplete += () => 
            wallTrans.gameObject.SetActive(false);
    }

    public void EnableRoom()
    {
        gameObject.SetActive(true);
        SetColor();
    }

    public void DisableRoom()
    {
        gameObject.SetActive(false);
    }

    public void Setup(SceneSettings settings, Color defaultOnColor, Color defaultOffColor)
    {
        this.settings = settings;
        this.defaultOnColor = defaultOnColor;
        this.defaultOffColor = defaultOffColor;
    }
}
