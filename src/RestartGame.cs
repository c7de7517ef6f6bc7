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
        // GetKey is true on every frame the key is held, so the reload is requested repeatedly
        // while it stays down.
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
