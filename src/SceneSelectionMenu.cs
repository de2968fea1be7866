/*
 * Drives the scene-selection menu. On enable, it lights the highlight for the current scene. It
 * can load another scene after stopping the sound channels, or close the menu. Both paths clear
 * PageNavigationButton.isNavOpen so navigation can be opened again.
 */
using UnityEngine;
using DalreLia.StoryTime;
using UnityEngine.SceneManagement;

public class SceneSelectionMenu : MonoBehaviour 
{
  public AudioClip openSFX;

  public GameObject[] highlight;

  void OnEnable ()
  {
    GameObject cInfo = GameObject.FindWithTag("CInfo");

    if (cInfo != null && highlight.Length > 0)
    {
      // sceneIndex counts from 1, so a sceneIndex of 1 lights highlight[0].
      highlight[cInfo.GetComponent<CarouselInformation>().sceneIndex-1].SetActive(true);
    }
  }

  public void TransitionToScene (string aName)
  {
    AudioController.instance.PlaySoundOneShot(openSFX);
    // Both "mus" and "music" are stopped, along with "sfx" and "vo".
    StoryTimeSoundManager.GetInstance().StopSoundEffect("mus");
    StoryTimeSoundManager.GetInstance().StopSoundEffect("music");
    StoryTimeSoundManager.GetInstance().StopSoundEffect("sfx");
    StoryTimeSoundManager.GetInstance().StopSoundEffect("vo");

    //clean up from menu
    PageNavigationButton.isNavOpen = false;

    // The shared flag is cleared before loading, so OpenNavigation in the next scene is not
    // blocked.
    SceneManager.LoadScene(aName);
  }

  public void DisableMenu ()
  {
    AudioController.instance.PlaySoundOneShot(openSFX);
      
    //don't clean up game pause since it was unpaused before menu instantiation

    PageNavigationButton.isNavOpen = false;

    // The menu is found by its tag, and nothing happens if none exists.
    GameObject menuObj = GameObject.FindWithTag("SelectionCanvas");

    if (menuObj != null)
    {
      Destroy(menuObj);
    }
  }
}
