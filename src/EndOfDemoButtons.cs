/*
 * Button handlers: one reloads the scene at build index 1, one opens a web page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndOfDemoButtons : MonoBehaviour {

	public void PlayAgain () {
		SceneManager.LoadScene (1);
	}

	public void Feedback () {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.examplestudio.tinyroom");
	}
}
