using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartGame : MonoBehaviour
{
    public void Restart()
    {
        // Loads build index 0, whichever scene is active.
        SceneManager.LoadScene(0);
    }

    private void Update()
    {
        // GetKeyDown is true only on the frame the key is pressed, so holding it reloads once.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
