using UnityEngine;
using DalreLia.StoryTime;
using Analytics;
using UnityEngine.SceneManagement;

public class PageNavigationButton : MonoBehaviour
{
  public GameObject sceneSelectionCanvas;
  public AudioClip openSFX;

  /// <summary>
  /// Static so the flag survives scene loads; the menus and switchers reset it to false.
  /// </summary>
  public static bool isNavOpen;
  private CarouselInformation cInfo;

  void Start ()
  {        
    // FindWithTag returns null when nothing is tagged, and cInfo then stays null.
    GameObject cInfoObject = GameObject.FindWithTag("CInfo");
    cInfo = cInfoObject != null ? cInfoObject.GetComponent<CarouselInformation>() : null;

    if (cInfo != null)
    {
      Flurry.Instance.LogEvent(cInfo.sceneName + " visited");
    }
  }

  public void OpenNavigation ()
  {
    // Guards against stacking a second menu instance.
    if (isNavOpen == true)
    {
      return;
    }

    GameObject canvasObj = Instantiate(sceneSelectionCanvas);

    isNavOpen = true;

    canvasObj.SetActive(true);

    AudioController.instance.PlaySoundOneShot(openSFX);
  }

  //Alone For this scene GC was null
  public void MoveToNext ()
  {
    Transition(cInfo.nextName);
  }

  //Alone For this scene GC was null
  public void MoveToPrevious ()
  {
    Transition(cInfo.prevName);
  }

  /// <summary>
  /// Unlike the other transitions, this leaves isNavOpen and the music channel alone.
  /// </summary>
  private void Transition (string where)
  {
    AudioController.instance.PlaySoundOneShot(openSFX);
    StoryTimeSoundManager.GetInstance().StopSoundEffect("mus");
    StoryTimeSoundManager.GetInstance().StopSoundEffect("sfx");
    StoryTimeSoundManager.GetInstance().StopSoundEffect("vo");

    //don't clean up game pause since it was unpaused before menu instantiation
    SceneManager.LoadScene(where); 
  }
}
