using System.Collections;
using UnityEngine;

namespace DalreLia.StoryTime
{
  /// <summary>
  /// Starts newSound on the crossfadeaudio channel, fades the old channel out and the new one in
  /// over fadeTime, then swaps the two channels.
  /// </summary>
  public class CrossfadeAudio : StoryTimeAction
  {
    public string channel;
    public StoryTimeAudioClip newSound;
    public bool newSoundLoop;
    public float newSoundStartVolume;
    public float fadeTime;

    private float startFadeDownValue;
    private float startFadeUpValue;
    /// <summary>
    /// Reset by each DoEnable, so each run swaps once, after both of its fades.
    /// </summary>
    private int completedFades;

    public float newSoundFinalVolume = 1f;

    public override void DoEnable(StoryTimeSequence aParentSequence)
    {
      completedFades = 0;

      // start the new sound on its own channel
      StoryTimeSoundManager.GetInstance().PlaySound(newSound.GetData(), "crossfadeaudio", newSoundLoop, newSoundStartVolume);

      // The start volumes are read after PlaySound, so the new channel starts at whatever volume
      // PlaySound set.
      startFadeDownValue = StoryTimeSoundManager.GetInstance().GetChannelVolume(channel);
      startFadeUpValue = StoryTimeSoundManager.GetInstance().GetChannelVolume("crossfadeaudio");

      // fade the old channel out and the new one in
      aParentSequence.StartCoroutine(LerpVolume(channel, startFadeDownValue, 0f));
      aParentSequence.StartCoroutine(LerpVolume("crossfadeaudio", startFadeUpValue, newSoundFinalVolume));
    }

    private IEnumerator LerpVolume(string aChannelName, float aStartValue, float aEndValue)
    {
      float elapsedTime = 0f;

      // With fadeTime 0, elapsedTime / fadeTime is 0/0, which gives NaN on the first pass.
      while (elapsedTime <= fadeTime)
      {
        // Example: fadeTime 2 and elapsed 0.5 give t 0.25, so a fade from 1 to 0 reads 0.75.
        float transitionTime = elapsedTime / fadeTime;
        float currentTransitionValue = Mathf.Lerp(aStartValue, aEndValue, transitionTime);
        StoryTimeSoundManager.GetInstance().SetChannelVolume(aChannelName, currentTransitionValue);

        elapsedTime += Time.deltaTime;
        yield return null;
      }

      // The two coroutines share this count, so only the later finisher performs the swap.
      completedFades++;

      // once both fades are done, swap the channels over
      if (completedFades >= 2)
      {
        // Snaps to exact end values, because the loop can finish short of t 1.
        StoryTimeSoundManager.GetInstance().SetChannelVolume("crossfadeaudio", newSoundFinalVolume);
        StoryTimeSoundManager.GetInstance().SetChannelVolume(channel, 0f);
        StoryTimeSoundManager.GetInstance().SwapAudioChannels("crossfadeaudio", channel);
      }
    }
  }
}
