using System.Collections;
using TMPro;
using UnityEngine;

public class TimerDisplay : MonoBehaviour
{
    private int seconds;
    private TextMeshProUGUI timerText;
    private WaitForSeconds waitOneSecond;

    // Start is called before the first frame update
    private void Start()
    {
        this.seconds = 0;
        this.waitOneSecond = new WaitForSeconds(1);
        this.timerText = this.GetComponent<TextMeshProUGUI>();
        this.StartCoroutine(this.Timer());
    }

    /// <summary>
    /// Counts whole seconds since Start and shows minutes:seconds, e.g. 75 seconds gives "01:15";
    /// minutes keep growing past 99.
    /// </summary>
    private IEnumerator Timer()
    {
        while (true) {
            this.seconds++;
            this.timerText.text = $"{seconds/ 60:00}:{seconds% 60:00}";
            yield return this.waitOneSecond;
        }
    }
}
