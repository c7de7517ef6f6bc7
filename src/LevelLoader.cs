/*
 * Waits delay seconds after Start, which runs as a coroutine, then loads the scene at sceneIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
  [SerializeField][Range(0, 10)] float delay;
  [SerializeField] int sceneIndex;

  IEnumerator Start()
  {
    yield return new WaitForSeconds(delay);
    LoadLevel(sceneIndex);
  }

  /// <summary>
  /// Loads the scene by build index, replacing the current scene.
  /// </summary>
  public void LoadLevel(int level)
  {
    Debug.LogFormat("Loading level: {0}", level);
    SceneManager.LoadScene(level);
  }
}
