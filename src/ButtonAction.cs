/*
 * Plays buttonSFX once through the shared AudioController instance.
 */
using UnityEngine;
using DalreLia.StoryTime;

public class ButtonAction : MonoBehaviour
{
  public AudioClip buttonSFX;

  public void PlayButtonSFX ()
  {
    AudioController.instance.PlaySoundOneShot(buttonSFX);
  }
}
