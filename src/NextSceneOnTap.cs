/*
 * A tap loads the scene whose build index follows the active scene's.
 */
using UnityEngine.SceneManagement;

public class NextSceneOnTap : UnityEngine.MonoBehaviour, ITapable
{
    public void Tap()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
