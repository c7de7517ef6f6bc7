/*
 * Forwards UI events to the room view manager and shows timed, localized messages. Instance is set
 * in Start, so callers must not use it earlier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class RoomMenuProxy : MonoBehaviour
{
    public TextMeshProUGUI messageText;

    public static RoomMenuProxy Instance;
    private Coroutine textCoroutine;

    private GameObject messageParent;
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        messageParent = messageText.transform.parent.gameObject;
    }

    public void SetText(string text, float duration)
    {
        // Stopping the previous coroutine keeps its timer from hiding a newer message early.
        if (textCoroutine != null)
            StopCoroutine(textCoroutine);

        textCoroutine = StartCoroutine(DisplayText(text, duration));
    }

    IEnumerator DisplayText(string text, float duration)
    {
        // text is a localization key, not the displayed string; the text's parent is shown and
        // hidden as a whole.
        messageText.text = I2.Loc.LocalizationManager.GetTranslation(text);
        messageParent.SetActive(true);
        yield return new WaitForSeconds(duration);
        messageParent.SetActive(false);
    }

    public void RotateRoom(bool isClockwise)
    {
        RoomViewManager.Instance.Rotate(isClockwise); 
    }
    
    public void OnZoom(float zoomValue)
    {
        RoomViewManager.Instance.Zoom(zoomValue);
    }

    public void OpenHelp()
    {
    }

    public  void GotoPlayStore(){
        
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.tinyroom");
        }
}
