/*
 * Loads a named scene after stopping the sound channels and resetting the static navigation-open
 * flag.
 */
using UnityEngine;
using DalreLia.StoryTime;
using UnityEngine.SceneManagement;

public class SceneSwitcher : MonoBehaviour {

  public void BasicTransition(string stateName)
  {
    // Stopping these channels first keeps sounds from the old scene from carrying into the new
    // one.
    StoryTimeSoundManager.GetInstance().StopSoundEffect("mus");
    StoryTimeSoundManager.GetInstance().StopSoundEffect("music");
    StoryTimeSoundManager.GetInstance().StopSoundEffect("sfx");
    StoryTimeSoundManager.GetInstance().StopSoundEffect("vo");
      
    //clean up from menu
    PageNavigationButton.isNavOpen = false;

    // This is a single-mode load, so it replaces the current scene.
    SceneManager.LoadScene(stateName);
  }
}
