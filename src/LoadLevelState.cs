/*
 * Transition that loads the scene with build index sceneIndex, replacing the current scene.
 */
using UnityEngine.SceneManagement;

public class LoadLevelState : IStateTransition, IValidateTarget
{
  public int sceneIndex;

  public void Transition()
  {
    SceneManager.LoadScene(sceneIndex);
  }

  public bool IsMissingTarget() => false;
}
