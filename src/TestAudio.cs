/*
 * Plays testSound once, without looping, on the "sfx" channel at startup.
 */
using UnityEngine;
using DalreLia.StoryTime;

public class TestAudio : MonoBehaviour 
{
  public AudioClip testSound;

	void Start () 
  {
    StoryTimeSoundManager.GetInstance().PlaySound(testSound, "sfx", false);
  }
}
