/*
 * Loads the menu scene additively when only one scene is open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CanvasLoader : MonoBehaviour {

	void Start () {
		if (SceneManager.sceneCount == 1)
			SceneManager.LoadScene ("MenuScene", LoadSceneMode.Additive);
	}
	

}
